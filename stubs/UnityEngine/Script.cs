// Stand-in for the UnityScript and Boo runtimes (UnityScript.Lang, Boo.Lang.Runtime) that the game's scripts call.
using System;
using System.Collections;
using System.Reflection;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public Array() { }
		public Array(int capacity) { for (int i = 0; i < capacity; i++) base.Add(null); }
		public Array(params object[] items) : base(items) { }
		public int length { get { return Count; } }
		public new void Add(object value) { base.Add(value); }
	}

	public static class UnityRuntimeServices
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

		public static object GetProperty(object target, string name)
		{
			var t = target.GetType();
			var p = t.GetProperty(name, Members);
			if (p != null) return p.GetValue(target);
			return t.GetField(name, Members).GetValue(target);
		}

		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | Members, null, target, args);
		}

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (var c in changes)
			{
				if (!(c.Value is ValueType)) break;
				c.Propagate();
			}
		}

		public abstract class ValueTypeChange
		{
			public object Target, Value;
			public abstract void Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public string Member;
			public MemberValueTypeChange(object target, string member, object value) { Target = target; Member = member; Value = value; }
			public override void Propagate() { Boo.Lang.Runtime.RuntimeServices.SetProperty(Target, Member, Value); }
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static bool Number(object o) { return o is IConvertible && !(o is string) && !(o is bool) && !(o is Enum); }

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (Number(lhs) && Number(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return Equals(lhs, rhs);
		}

		public static bool ToBool(object o)
		{
			if (o is bool b) return b;
			if (Number(o)) return Convert.ToDouble(o) != 0;
			if (o is UnityEngine.Object u) return u;
			return o != null;
		}

		public static object InvokeBinaryOperator(string op, object lhs, object rhs)
		{
			if (Number(lhs) && Number(rhs))
			{
				double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
				bool real = lhs is float || lhs is double || rhs is float || rhs is double;
				// Only less-than, greater-than and the four arithmetic operators are computed for
				// numbers here. Others, such as op_LessThanOrEqual or op_Modulus, fall through to
				// the operator search, and for primitive operands that ends in the throw below.
				// The Boo runtime computes those operators for numbers instead.
				switch (op)
				{
					case "op_LessThan": return a < b;
					case "op_GreaterThan": return a > b;
					case "op_Addition": return Result(a + b, real);
					case "op_Subtraction": return Result(a - b, real);
					case "op_Multiply": return Result(a * b, real);
					case "op_Division": return Result(a / b, real);
				}
			}
			foreach (var t in new[] { lhs.GetType(), rhs.GetType() })
				foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					if (m.Name != op) continue;
					var ps = m.GetParameters();
					if (ps.Length == 2 && Fits(lhs, ps[0].ParameterType) && Fits(rhs, ps[1].ParameterType))
						return m.Invoke(null, new[] { To(lhs, ps[0].ParameterType), To(rhs, ps[1].ParameterType) });
				}
			throw new InvalidOperationException(op + " is not defined for " + lhs.GetType().Name + " and " + rhs.GetType().Name);
		}

		static object Result(double v, bool real) { return real ? (object)(float)v : (int)v; }
		static bool Fits(object v, Type t) { return t.IsInstanceOfType(v) || Number(v) && t.IsPrimitive; }
		static object To(object v, Type t) { return t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t); }

		public static void SetProperty(object target, string name, object value)
		{
			var t = target.GetType();
			var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null) { p.SetValue(target, value == null ? null : To(value, p.PropertyType)); return; }
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public);
			f.SetValue(target, value == null ? null : To(value, f.FieldType));
		}

		public static int UnboxInt32(object o) { return Convert.ToInt32(o); }
	}
}
