// Stand-in for the Unity engine (UnityEngine): plain, no renderer. The field copy behind
// Object.Instantiate, after Unity's serialization rules: a script keeps what its constructor made and gets
// its public fields of serializable types copied; an engine component (Image,
// SpriteRenderer, ...) gets its whole state copied. References to objects inside the cloned tree are
// pointed at their clones; arrays and lists are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloning
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t is not null && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly && t.Namespace is not null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsLiteral) continue;
					if (!engine && !Serialized(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, 0));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly) return false;
			// Only public fields count here; Unity also copies private [SerializeField] fields and
			// skips public [NonSerialized] ones.
			return f.IsPublic && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace is null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
		}

		static object Copy(object value, Dictionary<object, object> map, int depth)
		{
			// A null stays null here; Unity's serializer gives a null field of a serializable
			// class a new instance in the clone.
			if (value is null || value is string || value.GetType().IsValueType || value is Delegate) return value;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (depth > 16) return value;
			if (value is Array array && array.Rank == 1)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Copy(item, map, depth + 1));
				return list;
			}
			if (SerializableType(type) && type.GetConstructor(Type.EmptyTypes) is not null)
			{
				object copy = Activator.CreateInstance(type);
				for (Type t = type; t is not null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Declared))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
