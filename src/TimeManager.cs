using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Game-time ticker. update is called every frame and sums Time.deltaTime; each registered
	/// callback runs once per TICK seconds of it.
	/// </summary>
	public class TimeManager
	{
		public const float TICK = 0.1f;
		
		static List<Action> callbacks = new List<Action>();
		static float elapsed;
		
		public static void add(Action callback){
			callbacks.Add(callback);
		}
		
		public static void update(){
			elapsed += Time.deltaTime;
			while(elapsed >= TICK){
				elapsed -= TICK;
				foreach(Action callback in callbacks.ToArray())
					callback();
			}
		}
	}
}
