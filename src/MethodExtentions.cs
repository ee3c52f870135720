/*
 * Extension methods the game calls on engine types. The Transform setters change one part of the
 * position, rotation or scale and keep the rest: the Local ones and SetScale work in the parent's
 * space, SetPosition and SetZ in world space, and SetRotY and SetRotZ set one local Euler angle in
 * degrees. GetMethods lists a behaviour's methods with a given return type and parameter types,
 * where null parameter types means no parameters. StartCoroutine<T> starts a Coroutine<T> on a
 * behaviour, so the caller can wait for it and then read the value the routine yielded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public static class MethodExtentions
{
	public static void SetPosition(this Transform transform, float x, float y, float z)
	{
		transform.position = new Vector3(x, y, z);
	}

	public static void SetZ(this Transform transform, float z)
	{
		Vector3 position = transform.position;
		position.z = z;
		transform.position = position;
	}

	public static void SetLocalPosition(this Transform transform, float x, float y, float z)
	{
		transform.localPosition = new Vector3(x, y, z);
	}

	public static void SetLocalX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void SetLocalZ(this Transform transform, float z)
	{
		Vector3 position = transform.localPosition;
		position.z = z;
		transform.localPosition = position;
	}

	public static void SetRotY(this Transform transform, float y)
	{
		Vector3 angles = transform.localEulerAngles;
		angles.y = y;
		transform.localEulerAngles = angles;
	}

	public static void SetRotZ(this Transform transform, float z)
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = z;
		transform.localEulerAngles = angles;
	}

	public static void SetScale(this Transform transform, float x, float y, float z)
	{
		transform.localScale = new Vector3(x, y, z);
	}

	public static void SetScaleX(this Transform transform, float x)
	{
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}

	public static void SetScaleY(this Transform transform, float y)
	{
		Vector3 scale = transform.localScale;
		scale.y = y;
		transform.localScale = scale;
	}

	public static List<MethodInfo> GetMethods(this MonoBehaviour behaviour, Type returnType, Type[] parameterTypes, BindingFlags flags)
	{
		if (parameterTypes == null)
		{
			parameterTypes = new Type[0];
		}
		List<MethodInfo> methods = new List<MethodInfo>();
		foreach (MethodInfo method in behaviour.GetType().GetMethods(flags))
		{
			if (method.ReturnType != returnType)
			{
				continue;
			}
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length != parameterTypes.Length)
			{
				continue;
			}
			bool match = true;
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i].ParameterType != parameterTypes[i])
				{
					match = false;
				}
			}
			if (match)
			{
				methods.Add(method);
			}
		}
		return methods;
	}

	public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour behaviour, IEnumerator routine)
	{
		Coroutine<T> result = new Coroutine<T>();
		result.coroutine = behaviour.StartCoroutine(result.Run(routine));
		return result;
	}
}
