/*
 * Times a named interval: start stamps the local wall-clock time, and end measures the
 * milliseconds since then against a 100 ms threshold.
 */
using System;

namespace KBEngine
{
	  public class Profile
	  {
		    private DateTime startTime;
		    private string _name = string.Empty;

		    public Profile(string name)
		    {
			      _name = name;
		    }

		    ~Profile()
		    {
		    }

		    public void start()
		    {
			      startTime = DateTime.Now;
		    }

		    public void end()
		    {
			      // If start was never called, startTime is DateTime.MinValue, so this threshold
			      // is always met.
			      if ((DateTime.Now - startTime).TotalMilliseconds >= 100) {
			      }
		    }

	  };

} 
