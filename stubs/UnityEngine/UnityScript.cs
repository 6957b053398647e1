// Stand-in of Unity's UnityScript runtime (Boo.Lang.Runtime, UnityScript.Lang) for building and running the game without Unity: late-bound calls and the UnityScript Array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// A Type as target calls the type's static members.
		public static object Invoke(object target, string name, object[] args)
		{
			args = args ?? new object[0];
			Type type = target as Type ?? target.GetType();
			object self = target is Type ? null : target;
			MethodInfo best = null;
			int bestScore = -1;
			for (var t = type; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(Reflect.All))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || (self == null && !m.IsStatic)) continue;
					var ps = m.GetParameters();
					if (ps.Length != args.Length || ps.Any(p => p.ParameterType.IsByRef || p.ParameterType.IsByRefLike || p.ParameterType.IsPointer)) continue;
					// Exact types score above assignable ones, which score above coerced ones.
					int score = 0;
					bool ok = true;
					for (int i = 0; i < ps.Length && ok; i++)
						if (args[i] != null && args[i].GetType() == ps[i].ParameterType) score += 2;
						else if (Fits(args[i], ps[i].ParameterType)) score++;
						else ok = CanCoerce(args[i], ps[i].ParameterType);
					if (ok && score > bestScore) { best = m; bestScore = score; }
				}
			if (best == null) throw new MissingMethodException(type.FullName, name);
			var parameters = best.GetParameters();
			var converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++) converted[i] = Coerce(args[i], parameters[i].ParameterType);
			return Reflect.Call(best, best.IsStatic ? null : self, converted);
		}

		public static object GetProperty(object target, string name)
		{
			Type type = target as Type ?? target.GetType();
			object self = target is Type ? null : target;
			for (var t = type; t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, Reflect.All);
				if (p != null && p.GetIndexParameters().Length == 0) return Reflect.Call(p.GetGetMethod(true), p.GetGetMethod(true).IsStatic ? null : self, null);
				var f = t.GetField(name, Reflect.All);
				if (f != null) return f.GetValue(f.IsStatic ? null : self);
			}
			throw new MissingMemberException(type.FullName, name);
		}

		static bool Fits(object value, Type type) => value == null ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null : type.IsInstanceOfType(value);
		static bool CanCoerce(object value, Type type)
		{
			try { Coerce(value, type); return true; }
			catch (Exception) { return false; }
		}
		static bool IsNumber(object value) => value is IConvertible && (value.GetType().IsPrimitive || value is decimal || value is Enum);

		public static object Coerce(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			Type vt = value.GetType();
			foreach (var t in new[] { type, vt })
				foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && type.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsAssignableFrom(vt))
						return Reflect.Call(m, null, new[] { value });
			if (value is UnityScript.Lang.Array list && type.IsArray)
			{
				Type et = type.GetElementType();
				var result = System.Array.CreateInstance(et, list.length);
				for (int i = 0; i < list.length; i++) result.SetValue(Coerce(list[i], et), i);
				return result;
			}
			if (IsNumber(value) && (type.IsPrimitive || type == typeof(decimal) || type.IsEnum))
				return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot convert " + vt.FullName + " to " + type.FullName);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is UnityEngine.Object o) return o;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			return true;
		}

		public static bool UnboxBoolean(object value) => (bool)value;

		// UnityEngine.Object compares with its ==, so a destroyed object equals null.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
				return (lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object) && (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) => Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);
	}

	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();
		public Array() { }
		public int length => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public int Push(object value) { items.Add(value); return items.Count; }
		public void Add(object value) => items.Add(value);
		public void RemoveAt(int index) => items.RemoveAt(index);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
