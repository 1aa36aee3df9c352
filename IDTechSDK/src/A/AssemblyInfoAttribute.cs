/*
 * Defines an attribute that takes one string argument and keeps no state.
 */
using System;

namespace A
{
	class AssemblyInfoAttribute : System.Attribute
	{
		/// <summary>
		/// The argument is accepted but discarded.
		/// </summary>
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
