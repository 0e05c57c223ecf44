/*
 * Defines the marker attribute the C# compiler applies to extension methods.
 */
using System;
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ExtensionAttribute : Attribute
	{
	}
}
