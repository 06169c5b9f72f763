/*
 * Attribute types whose constructors discard every argument, so none holds state. Both namespaces
 * declare a VisibilityWithBoolAttribute with the same constructor, so code importing both must
 * qualify the name.
 */
using System;

// Inspector display hints; they change nothing at run time.
namespace BRARIRA.EditorTool
{
	public class VisibilityWithBoolAttribute : Attribute
	{
		public VisibilityWithBoolAttribute(string boolName, bool isShow)
		{
		}
	}

	public class VisibilityWithEnumAttribute : Attribute
	{
		public VisibilityWithEnumAttribute(string enumName, bool isShow, int[] enumValues)
		{
		}
	}

	public class VisibilityWithBoolAndEnumAttribute : Attribute
	{
		/// <summary>
		/// Takes the arguments of both attributes above together; none of them is kept.
		/// </summary>
		public VisibilityWithBoolAndEnumAttribute(string boolName, bool boolValue, string enumName, bool isShow, int[] enumValues)
		{
		}
	}
}

namespace KV.EditorTool
{
	public class HideAttribute : Attribute
	{
	}

	public class VisibilityWithBoolAttribute : Attribute
	{
		public VisibilityWithBoolAttribute(string boolName, bool isShow)
		{
		}
	}
}
