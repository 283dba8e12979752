// Stand-in for Ninject's InjectAttribute: marks a property for injection. 008_SelectDesktop has no
// container, so the attribute is a marker only.
using System;

namespace Ninject
{
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class InjectAttribute : Attribute
	{
	}
}
