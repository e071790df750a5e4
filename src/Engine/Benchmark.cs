/*
 * Holds a stopwatch and an id taken from a static counter shared by every instance. Calls to its
 * Conditional("DEBUG") methods exist only in DEBUG builds.
 */
using System;
using System.Diagnostics;

namespace Engine
{
	public class Benchmark
	{
		static int nextId;
		int id;
		readonly Stopwatch sw = new Stopwatch();

		public Benchmark ()
		{
		}
		public long Get(){return 0;}
		[Conditional("DEBUG")]
		public void Logger(string mes = ""){
			}
		[Conditional("DEBUG")]
		protected void Start()
		{
			this.id = nextId; ++nextId;

			sw.Start();
		}
		public String GetLabel() { return ""; }
	}
}
