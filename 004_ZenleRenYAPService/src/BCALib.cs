/*
 * Starts and shuts down the BCA engine once, tracking this with the per-instance _init flag. Init
 * must succeed before Uninit has anything to release. Uninit clears the flag even when Deinit
 * throws, so a later Init starts again from scratch.
 */
using System;
using System.Reflection;
using System.IO;
using System.Diagnostics;

using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using BCAAdapter;

namespace ZenleRen.YAP.Service
{
	public class BCALib
	{
		static ServiceLogger logger = new ServiceLogger();
		bool _init = false;
		public BCALib()
		{
		}
		/// <summary>
		/// Returns true at once if the engine is already initialized. Otherwise msg is written only
		/// on failure, with either the empty-path text or the exception message.
		/// </summary>
		public bool Init(IntPtr sevicehandle, ref string msg)
		{
			try
			{
				if (!_init)
				{
					string sBCAInstallPath = GetBCAInstallPath();

					if (!string.IsNullOrEmpty(sBCAInstallPath))
					{
						Stopwatch timer = new Stopwatch();
						timer.Start();
						BCAMain.Init(sBCAInstallPath, sevicehandle);
						_init = true;
						timer.Stop();
						logger.Trace("BCA Initialization took " + timer.Elapsed.TotalSeconds + " secs.");
					}
					else
					{
						msg = "BCALib:Init BCA install path is not empty";
						logger.Error(msg);
					}

				}
			}
			catch (Exception e)
			{
				msg = e.Message;
				logger.Error("BCALib:Init " + e.ToString());
			}
			return _init;
		}
		public void Uninit()
		{
			try
			{
				if (_init)
				{
					BCAMain.Deinit();
				}
				else
				{
					logger.Error("BCALib:Uninit - BCA not initialized yet");
				}


			}
			catch (Exception e)
			{
				logger.Error("BCALib:Uninit " + e.ToString());
			}
			_init = false;
		}
		/// <summary>
		/// The install path is the folder holding the executing assembly, so the engine's files
		/// must sit beside it.
		/// </summary>
		private static string GetBCAInstallPath()
		{
			string sModuleFileName = Assembly.GetExecutingAssembly().Location;
			string sAssemblyPath = Path.GetDirectoryName(sModuleFileName);
			return sAssemblyPath;
		}
	}
}
