/*
 * Helpers for a millisecond Unix timestamp and for printing an object's fields to the console.
 * Dump walks fields by reflection. Simple values print as name and value, other non-null fields
 * are dumped again with eight more spaces of indent, and generic collections have each element
 * dumped in turn.
 */
using System;
using System.Reflection;
using System.Net.Sockets;

public class Util
{
	public static DateTime unixTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	
	/// <summary>
	/// 時刻取得
	/// </summary>
	public static long Timestamp()
	{
		DateTime utcDt = DateTime.Now.ToUniversalTime();
		TimeSpan elapsedTime = utcDt - unixTime;
		// Milliseconds since the epoch held in unixTime; 1.5 s past it in UTC gives 1500, and any
		// fraction of a millisecond is cut off by the cast.
		return (long)elapsedTime.TotalMilliseconds;
	}
	
	/// <summary>
	/// オブジェクトの内容をコンソールに吐く
	/// </summary>
	public static void Dump(object obj)
	{
		Util.Dump(obj, string.Empty);
	}
	
	/// <summary>
	/// オブジェクトの内容をコンソールに吐く
	/// </summary>
	/// <returns>
	/// 値が不正な場合false
	/// </returns>
	private static bool Dump(object obj , string space)
	{
		// A null object prints nothing and returns false, which also covers null elements inside a
		// collection.
		if(obj == null)
		{
			return false;
		}
		
		object val = obj;
		Type t = val.GetType();	
		BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		FieldInfo[] fi = t.GetFields(flags);
			
 		Console.WriteLine(space + t.Name + " {");
		foreach (FieldInfo p in fi) {	
			if (p.FieldType == typeof(int)     ||
			    p.FieldType == typeof(short)   ||
				p.FieldType == typeof(string)  ||
				p.FieldType == typeof(long)    ||
				p.FieldType == typeof(bool)    || 
				p.FieldType == typeof(float)   ||
		        p.FieldType == typeof(double)) {
				Console.WriteLine(space + "    {0} => {1}" , p.Name , p.GetValue(val));
			} else {
				if(p.GetValue(val) != null) {
					Console.WriteLine(space + "    {0} =>" ,p.Name);			
					// Only generic types count as collections here; arrays fail IsGenericType and
					// are dumped as single objects.
					if( p.GetValue(val).GetType().IsGenericType && p.GetValue(val) is System.Collections.IEnumerable) {
						foreach(object v in ((System.Collections.IEnumerable)p.GetValue(val))) {
							Util.Dump(v , "        " + space);
						}
					}else{
						Util.Dump(p.GetValue(val), "        " + space);
					}
				} else {
					Console.WriteLine(space + "    null");
				}
			}
		}
		Console.WriteLine(space + "}");
		return true;
	}
}
