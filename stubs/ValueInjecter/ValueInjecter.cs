// Stand-in for the Omu.ValueInjecter package (not served here): only the InjectFrom extension
// that the callers use. It copies each public readable property of the source to the public
// writable property of the target that has the same name and type.
using System.Linq;
using System.Reflection;

namespace Omu.ValueInjecter
{
	public static class ValueInjecterExtensions
	{
		public static object InjectFrom(this object target, object source)
		{
			if (target == null || source == null)
				return target;
			foreach (PropertyInfo sp in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!sp.CanRead || sp.GetIndexParameters().Length > 0)
					continue;
				PropertyInfo tp = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(p => p.Name == sp.Name && p.PropertyType == sp.PropertyType && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0);
				if (tp == null || sp.GetGetMethod() == null)
					continue;
				tp.SetValue(target, sp.GetValue(source, null), null);
			}
			return target;
		}
	}
}
