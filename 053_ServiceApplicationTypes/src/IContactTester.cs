/*
 * Contract for reading contacts and querying a single contact's state by index.
 */
namespace ServiceApplication.Types
{
    public interface IContactTester
    {
        bool GetState(int index);
        bool Read();
    }
}
