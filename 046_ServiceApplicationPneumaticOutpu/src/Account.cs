using System;
using System.Linq;
using System.Text;

using System.Security.Cryptography;

namespace ServiceApplication.PneumaticOutputCheck
{ // Account
    /// <summary>
    /// Клаасс учетная запись
    /// </summary>
    [Serializable()]
    public class Account
    {
        /// <summary>
        /// Учетная запись поверителя для входа в систему
        /// </summary>
        public String Login { get; set; }
        /// <summary>
        /// Идентификатор
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Фамилия поверителя
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Идентификатор фамилии поверителя
        /// </summary>
        public Guid NameId { get; set; }
        /// <summary>
        /// Должность поверителя
        /// </summary>
        public String Job { get; set; }
        /// <summary>
        /// Идентификатор должности поверителя
        /// </summary>
        public Guid JobId { get; set; }
        /// <summary>
        /// Фамилия начальника  
        /// </summary>
        public String DirectorName { get; set; }
        /// <summary>
        /// Идентификатор фамилии начальника  
        /// </summary>
        public Guid DirectorNameId { get; set; }
        /// <summary>
        /// Должность начальника
        /// </summary>
        public String DirectorJob { get; set; }
        /// <summary>
        /// Идентификатор должности начальника
        /// </summary>
        public Guid DirectorJobId { get; set; }
        /// <summary>
        /// Пароль
        /// </summary>
        public String Password { get; set; }
        /// <summary>
        /// Тип доступа
        /// </summary>
        public AccountType Type { get; set; }

        /// <summary>
        /// Пустая учетная запись
        /// </summary>
        public Account():this(string.Empty, Guid.Empty, string.Empty, Guid.Empty, string.Empty, Guid.Empty,
            string.Empty, Guid.Empty, string.Empty, Guid.Empty, AccountType.ReadOnly, Account.GetMd5Hash(string.Empty)) { }
        /// <summary>
        /// Учетная запись
        /// </summary>
        /// <param name="login">Логин</param>
        /// <param name="id">Идентификатор</param>
        /// <param name="name">Фамилия поверителя</param>
        /// <param name="job">Должность поверителя</param>
        /// <param name="directorName">Фамилия начальника</param>
        /// <param name="directorJob">Должность начальника</param>
        /// <param name="password">Пароль</param>
        public Account(string login, Guid id, string name, Guid nameId, string job, Guid jobId, 
            string directorName, Guid directorNameId, string directorJob, Guid directorJobId, 
            AccountType accountType, string password)
        {
            // Arguments are stored unchanged. Password holds a hash string, not plain text: the
            // parameterless constructor stores GetMd5Hash of an empty string. Note that
            // accountType comes before password here, unlike the property order.
            this.Login = login;
            this.Id = id;
            this.Name = name;
            this.NameId = nameId;
            this.Job = job;
            this.JobId = jobId;
            this.DirectorName = directorName;
            this.DirectorNameId = directorNameId;
            this.DirectorJob = directorJob;
            this.DirectorJobId = directorJobId;
            this.Type = accountType;
            this.Password = password;
        }

        /// <summary>
        /// Получить hash string
        /// </summary>
        /// <param name="input">Исходная строка</param>
        /// <returns>hash string</returns>
        public static string GetMd5Hash(string input)
        { // GetMd5Hash
            // Create a new instance of the MD5 object.
            MD5 md5Hash = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, zero-padded (byte 10 gives
                // "0a"). The 16-byte MD5 result therefore becomes a 32-character string. The bytes
                // come from Encoding.Default, so a non-ASCII password hashes differently under a
                // different system code page.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        } // GetMd5Hash

        /// <summary>
        /// Проверить hash string
        /// </summary>
        /// <param name="input">Исходная строка</param>
        /// <param name="hash">Хэш</param>
        /// <returns>Соответствует ли входная строка её хэшу</returns>
        public static bool VerifyMd5Hash(string input, string hash)
        { // VerifyMd5Hash
            // Hash the input.
            string hashOfInput = GetMd5Hash(input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // OrdinalIgnoreCase lets a stored hash in uppercase hex still match. Compare returns 0
            // only on equality, so a null hash gives false.
            return (0 == comparer.Compare(hashOfInput, hash));
        } // VerifyMd5Hash

        /// <summary>
        /// Returns Login, so string formatting and list controls show the login (null when Login is
        /// null).
        /// </summary>
        public override string ToString()
        {
            return this.Login;
        }
    } // Account

    /// <summary>
    /// Values are set explicitly because serialized Account objects keep Type as these numbers.
    /// Renumbering would change the access level of stored accounts.
    /// </summary>
    public enum AccountType
    { // AccountType
        Administrator = 0,
        AllowWrite=1,
        ReadOnly=2
    } // AccountType
} // ServiceApplication.PneumaticOutputCheck
