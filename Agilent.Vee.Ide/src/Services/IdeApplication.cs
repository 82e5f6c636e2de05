using System;
using System.IO;
using System.Reflection;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using VeerServices = Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The application service: the open solution, its events, and the other IDE services as the
	/// object model shows them to add-ins.
	/// </summary>
	public class IdeApplication : SApplication, IApplication, IApplicationInternal
	{
		private Solution m_solution;
		private bool m_batchMode;
		private ViewMode m_viewMode;

		public event EventHandler SolutionOpening;
		public event EventHandler<SolutionEventArgs> SolutionOpened;
		public event EventHandler SolutionClosing;
		public event EventHandler SolutionClosed;
		public event EventHandler Closing;
		public event EventHandler<SolutionPrintEventArgs> SolutionPrintRequested;
		public event EventHandler SolutionNameChangedEvent;
		public event EventHandler<ViewModeEventArgs> ViewModeChanged;

		#region IApplication Members

		/// <summary>
		/// The folder of the IDE's assemblies, where the menu and layout files are read from too.
		/// </summary>
		public string InstallationDirectory
		{
			get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
		}

		public string Version
		{
			get { return ProductInfo.MajorVersionString; }
		}

		/// <summary>
		/// The edition follows the flavor the engine runs.
		/// </summary>
		public ProductEdition ProductEdition
		{
			get
			{
				switch (VeerunNativeMethods.appGetVeeFlavor())
				{
					case Flavor.VeeRunOnly:
						return ProductEdition.VeeRun;
					case Flavor.VeeExpress:
						return ProductEdition.VeeExpress;
					case Flavor.VeeStudent:
						return ProductEdition.VeeStudent;
					default:
						return ProductEdition.VeePro;
				}
			}
		}

		/// <summary>
		/// The open solution, or null while none is open.
		/// </summary>
		public ISolution Solution
		{
			get { return m_solution; }
		}

		public ICommandCollection Commands
		{
			get
			{
				ICommandBarManager commandBarManager = GetService(typeof(SCommandBarManager)) as ICommandBarManager;
				return commandBarManager == null ? null : commandBarManager.Commands;
			}
		}

		public ICommandBarCollection CommandBars
		{
			get
			{
				ICommandBarManager commandBarManager = GetService(typeof(SCommandBarManager)) as ICommandBarManager;
				return commandBarManager == null ? null : commandBarManager.CommandBars;
			}
		}

		public IWindowManager WindowManager
		{
			get { return GetService(typeof(SWindowManager)) as IWindowManager; }
		}

		public IOutputWindow OutputWindow
		{
			get { return GetService(typeof(SOutputWindow)) as IOutputWindow; }
		}

		#endregion

		#region IApplicationInternal Members

		public void RaiseClosingEvent()
		{
			if (Closing != null)
			{
				Closing(this, EventArgs.Empty);
			}
		}

		public void RaiseSolutionOpeningEvent()
		{
			if (SolutionOpening != null)
			{
				SolutionOpening(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The engine has opened a program: it becomes the solution before the event is raised.
		/// </summary>
		public void RaiseSolutionOpenedEvent()
		{
			m_solution = new Solution();
			if (SolutionOpened != null)
			{
				SolutionOpened(this, new SolutionEventArgs(m_solution));
			}
		}

		public void RaiseSolutionClosingEvent()
		{
			if (SolutionClosing != null)
			{
				SolutionClosing(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handlers still see the closed solution; it is dropped after they have run.
		/// </summary>
		public void RaiseSolutionClosedEvent()
		{
			if (SolutionClosed != null)
			{
				SolutionClosed(this, EventArgs.Empty);
			}
			m_solution = null;
		}

		/// <summary>
		/// The solution reads its name again (after a save as, for example) before listeners update titles.
		/// </summary>
		public void RaiseSolutionNameChangedEvent()
		{
			if (m_solution != null)
			{
				m_solution.UpdateSolutionName();
			}
			if (SolutionNameChangedEvent != null)
			{
				SolutionNameChangedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Asks the listener (the program explorer) to print the solution; returns the file it
		/// saved, or null when nobody listens.
		/// </summary>
		public string RaiseSolutionPrintRequestedEvent()
		{
			SolutionPrintEventArgs e = new SolutionPrintEventArgs();
			if (SolutionPrintRequested != null)
			{
				SolutionPrintRequested(this, e);
			}
			return e.FilePath;
		}

		public bool BatchMode
		{
			get { return m_batchMode; }
		}

		public void SetBatchMode(bool value)
		{
			m_batchMode = value;
		}

		public ViewMode ViewMode
		{
			get { return m_viewMode; }
		}

		public void RaiseViewModeChanged(ViewMode viewMode)
		{
			m_viewMode = viewMode;
			if (ViewModeChanged != null)
			{
				ViewModeChanged(this, new ViewModeEventArgs(viewMode));
			}
		}

		public bool IsInternalDebugMode
		{
			get { return VeerunNativeMethods.servIsDebugMode(); }
		}

		public int InternalDebugLevel
		{
			get { return VeerunNativeMethods.getDebugLevel(); }
		}

		#endregion

		private static object GetService(Type serviceKey)
		{
			return VeerServices.ServiceManager.Instance.GetService(serviceKey);
		}
	}
}
