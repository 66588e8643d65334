/*
 * Shared delegate types; OnListLoad takes both arguments by ref, so handlers can change the
 * caller's values.
 */
using UnityEngine;
//常规回调定义
public delegate void OnListLoad(ref int index, ref float height);
public delegate void ToolEvent<T>(bool flag, T data);
public delegate void PayCallback(int id, PayResult result);
public delegate T ObjectEvent<T>();
