// Stand-in for the UnityScript/Boo runtime (Boo.Lang, UnityScript.Lang) that the compiled scripts call:
// late-bound operators, members and calls by reflection, and UnityScript's Array. Not the real runtime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		private static bool IsNumber(object o) => o is int || o is long || o is float || o is double || o is byte || o is short;

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		// C#'s numeric promotion: double, then float, then long, then int.
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return "" + lhs + rhs;
			if (lhs is double || rhs is double) return Apply(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
			if (lhs is float || rhs is float) return Apply(operatorName, Convert.ToSingle(lhs), Convert.ToSingle(rhs));
			if (lhs is long || rhs is long) return Apply(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
			return Apply(operatorName, Convert.ToInt32(lhs), Convert.ToInt32(rhs));
		}

		/// <summary>
		/// Only these six operator names are handled here; any other name throws
		/// MissingMethodException. Boo's runtime also dispatches further operators, such as
		/// modulus, and user-defined operator methods on the operand types.
		/// </summary>
		private static object Apply<T>(string op, T a, T b) where T : INumber<T> => op switch
		{
			"op_Addition" => a + b,
			"op_Subtraction" => a - b,
			"op_Multiply" => a * b,
			"op_Division" => a / b,
			"op_LessThan" => a < b,
			"op_GreaterThan" => a > b,
			_ => throw new MissingMethodException(op),
		};

		public static bool ToBool(object value) => value switch
		{
			null => false,
			bool b => b,
			_ when IsNumber(value) => Convert.ToDouble(value) != 0,
			_ => true,
		};

		public static int UnboxInt32(object value) => Convert.ToInt32(value);
		public static float UnboxSingle(object value) => Convert.ToSingle(value);

		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value : toType == typeof(string) ? value.ToString() : Convert.ChangeType(value, toType);

		public static IEnumerable GetEnumerable(object enumerable) => (IEnumerable)enumerable;

		private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

		public static object GetProperty(object target, string name)
		{
			Type type = target.GetType();
			PropertyInfo p = type.GetProperty(name, Members);
			if (p != null) return p.GetValue(target);
			FieldInfo f = type.GetField(name, Members);
			if (f != null) return f.GetValue(target);
			throw new MissingMemberException(type.Name, name);
		}

		public static object SetProperty(object target, string name, object value)
		{
			Type type = target.GetType();
			PropertyInfo p = type.GetProperty(name, Members);
			if (p != null) p.SetValue(target, Coerce(value, p.PropertyType));
			else
			{
				FieldInfo f = type.GetField(name, Members) ?? throw new MissingMemberException(type.Name, name);
				f.SetValue(target, Coerce(value, f.FieldType));
			}
			return value;
		}

		// An instance method, or a static one when the target is a Type; among the overloads with as
		// many parameters, the one whose parameter types match the arguments' exactly comes first.
		public static object Invoke(object target, string name, object[] args)
		{
			Type type = target as Type ?? target.GetType();
			BindingFlags flags = BindingFlags.Public | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo[] candidates = type.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length == args.Length).ToArray();
			MethodInfo method = candidates.FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] != null && p.ParameterType == args[i].GetType()).All(x => x))
				?? candidates.FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(x => x))
				?? throw new MissingMethodException(type.Name, name);
			return method.Invoke(target is Type ? null : target, args);
		}

		/// <summary>
		/// The name argument is ignored and only the first index is used, read from the target
		/// itself as a string character or an IList item. Boo's runtime uses the name to pick the
		/// member to slice.
		/// </summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			int i = Convert.ToInt32(args[0]);
			return target is string s ? s[i] : ((IList)target)[i];
		}
	}
}

namespace UnityScript.Lang
{
	using Boo.Lang.Runtime;

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) => RuntimeServices.Invoke(target, name, args);

		// UnityScript's lowercase length reads a string's or an array's length.
		public static object GetProperty(object target, string name) =>
			name == "length" && (target is string || target is ICollection) ? (target as string)?.Length ?? ((ICollection)target).Count : RuntimeServices.GetProperty(target, name);
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value.Trim());
	}

	public static class Extensions
	{
		public static int get_length(string s) => s.Length;
	}

	// UnityScript's JavaScript-like Array: it grows when an item past its end is set.
	public class Array
	{
		private readonly List<object> items;

		public Array() { items = new List<object>(); }
		public Array(int length) { items = new List<object>(new object[length]); }
		public Array(params object[] items) { this.items = new List<object>(items); }

		public object this[int index]
		{
			get => items[index];
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public int length => items.Count;
		public int Push(object value) { items.Add(value); return items.Count; }

		public object Pop()
		{
			object last = items[^1];
			items.RemoveAt(items.Count - 1);
			return last;
		}

		public void Sort() => items.Sort(Comparer<object>.Default);

		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
			return result;
		}
	}
}
