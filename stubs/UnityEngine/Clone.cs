// Stand-in for Unity's Instantiate and its serializer: a deep copy of a hierarchy and of its components' serialized
// field values, references inside the copy pointing into the copy; and the Inspector references a prefab held, given
// as blank placeholders when a component is added. Not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	static class Clone
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Make(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original;
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
			else if (!worldPositionStays) copy.transform.localPosition = src.transform.position;
			Engine.Enter(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag };
			go.activeSelfFlag = src.activeSelfFlag;
			go.complete = src.complete;
			Transform s = src.transform, t = go.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (s is RectTransform sr && t is RectTransform tr) tr.sizeDelta = sr.sizeDelta;
			map[src] = go; map[s] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				map[c] = go.Attach(Engine.Create(c.GetType()));
			}
			foreach (Transform child in s.children) CopyTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
		}

		/// <summary>The fields Unity's serializer keeps: public or [SerializeField], not [NonSerialized]; for the
		/// stand-in's own components, all fields but the bookkeeping ones.</summary>
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsNotSerialized || f.IsLiteral) return false;
			if (f.DeclaringType.Assembly == engine && !typeof(Delegate).IsAssignableFrom(f.FieldType)) return true;
			if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
		{
			foreach (FieldInfo f in AllFields(from.GetType()))
			{
				if (!Serialized(f)) continue;
				object v = f.GetValue(from);
				if (CopyValue(v, f.FieldType, map, depth, out object result)) f.SetValue(to, result);
			}
		}

		static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
			if (v is UnityEventBase ev) { result = ev.CopyWith(d => Remap(d, map)); return true; }
			if (depth > 7) return false;
			Type vt = v.GetType();
			if (vt.IsArray)
			{
				var arr = (Array)v;
				Type et = vt.GetElementType();
				var copy = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) if (CopyValue(arr.GetValue(i), et, map, depth + 1, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) list.Add(CopyValue(item, et, map, depth + 1, out object e) ? e : null);
				result = list;
				return true;
			}
			if (vt.IsValueType && vt.Assembly == engine) return true;
			if (!vt.IsSerializable || vt.Assembly != engine && vt.Namespace != null && vt.Namespace.StartsWith("System")) return false;
			object obj = Activator.CreateInstance(vt, true);
			CopyFields(v, obj, map, depth + 1);
			result = obj;
			return true;
		}

		/// <summary>A listener on an object of the copy calls the copy's; a lambda's captured objects of the original
		/// become the copy's (as a persistent call with arguments would).</summary>
		internal static Delegate Remap(Delegate d, Dictionary<object, object> map)
		{
			if (d == null) return null;
			Delegate[] parts = d.GetInvocationList();
			for (int i = 0; i < parts.Length; i++)
			{
				object target = parts[i].Target;
				if (target == null) continue;
				if (!map.TryGetValue(target, out object nt))
				{
					if (!target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) continue;
					nt = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(target.GetType());
					foreach (FieldInfo f in target.GetType().GetFields(Fields))
					{
						object v = f.GetValue(target);
						f.SetValue(nt, v != null && map.TryGetValue(v, out object m) ? m : v);
					}
				}
				parts[i] = Delegate.CreateDelegate(parts[i].GetType(), nt, parts[i].Method);
			}
			return Delegate.Combine(parts);
		}
	}

	/// <summary>The references a prefab or scene held in the Inspector: when a component is added, its empty public or
	/// [SerializeField] fields of engine types get blank placeholders named after the field (a GameObject as a blank
	/// prefab, outside the scene, since lists that clear their children would destroy it there; a component on an active
	/// child of the component's object), and empty List and array fields get empty ones.</summary>
	static class Inspector
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		internal static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.Assembly == engine && typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Blank(ft, f.Name, c.gameObject));
				}
		}

		static Object Blank(Type type, string name, GameObject owner)
		{
			if (type == typeof(GameObject)) return new GameObject(name, true);
			if (typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, owner.isAsset);
				go.transform.SetParent(owner.transform, false);
				if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
				return go.AddComponent(type);
			}
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
