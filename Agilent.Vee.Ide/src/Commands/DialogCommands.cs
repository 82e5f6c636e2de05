using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Dialogs;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
	#region Custom Menus
	/// <summary>
	/// Opens the converter that turns .mnu menu files into .xmnu files.
	/// </summary>
	class ConvertToXMLMenuCommand : CommandButtonBase
	{
		internal ConvertToXMLMenuCommand()
			: base("Tools.ConvertToXMLMenu")
		{
			m_toolTipText = Resources.ConvertToXMLMenu_ToolTipText;
			m_toolTipEnabled = true;
		}

		protected override void ExecuteCore()
		{
			using (CustomMenuConverter converter = new CustomMenuConverter())
			{
				converter.ShowDialog();
			}
		}
	}

	/// <summary>
	/// Opens the editor of custom menus, which loads into the main menu at the next start.
	/// </summary>
	class CustomMenuCreatorCommand : CommandButtonBase
	{
		internal CustomMenuCreatorCommand()
			: base("Tools.CustomMenuCreator")
		{
			m_toolTipText = Resources.CustomMenuCreator_ToolTipText;
			m_toolTipEnabled = true;
		}

		protected override void ExecuteCore()
		{
			using (CustomMenuCreator creator = new CustomMenuCreator())
			{
				creator.ShowDialog();
			}
		}
	}
	#endregion

	#region Preferences
	/// <summary>
	/// Opens the default preferences dialog, which the engine fills and applies.
	/// </summary>
	class DefaultPreferencesDialogCommand : CommandButtonBase
	{
		internal DefaultPreferencesDialogCommand()
			: base("File.DefaultPreferences")
		{
			m_image = AppController.GetBitmapResourceByName("bmpPreferences");
		}

		protected override void UpdateStateCore()
		{
			Enabled = !VeerunNativeMethods.dbgGetRunStateIsRunning();
		}

		protected override void ExecuteCore()
		{
			using (DefaultPreferencesDialog dialog = new DefaultPreferencesDialog())
			{
				dialog.ShowDialog();
			}
		}
	}
	#endregion

	#region References
	/// <summary>
	/// Opens the dialog of the program's ActiveX automation references.
	/// </summary>
	class DeviceActiveXAutomationDialogCommand : CommandButtonBase
	{
		internal DeviceActiveXAutomationDialogCommand()
			: base("Device.ActiveXAutomationReferences")
		{
			m_toolTipText = Resources.ActiveXAutomation_ToolTipText;
			m_toolTipEnabled = true;
		}

		/// <summary>
		/// References change the program, so only while it is stopped.
		/// </summary>
		protected override void UpdateStateCore()
		{
			Enabled = VeerunNativeMethods.dbgGetRunStateIsStopped();
		}

		protected override void ExecuteCore()
		{
			using (ActiveXAutomationDialog dialog = new ActiveXAutomationDialog())
			{
				dialog.ShowDialog();
			}
		}
	}

	/// <summary>
	/// A references command whose dialog form is not part of the program: it is offered when the
	/// engine has its technology enabled, gives its message while the program runs, and otherwise
	/// hands the work to the engine's entry points for that dialog.
	/// </summary>
	abstract class EngineReferencesDialogCommand : CommandButtonBase
	{
		private readonly string m_notEnabledMessage;

		protected EngineReferencesDialogCommand(string fullName, string toolTipText, string notEnabledMessage)
			: base(fullName)
		{
			m_toolTipText = toolTipText;
			m_toolTipEnabled = true;
			m_notEnabledMessage = notEnabledMessage;
		}

		protected abstract bool IsAvailable();

		protected abstract void ShowEngineDialog();

		protected override void UpdateStateCore()
		{
			Enabled = IsAvailable();
		}

		protected override void ExecuteCore()
		{
			if (!VeerunNativeMethods.dbgGetRunStateIsStopped())
			{
				MessageBox.Show(m_notEnabledMessage, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			ShowEngineDialog();
		}
	}

	/// <summary>
	/// The ActiveX controls offered in the Device menu: the engine's model lists them, and the
	/// menu is laid out again from the choice.
	/// </summary>
	class DeviceActiveXControlDialogCommand : EngineReferencesDialogCommand
	{
		internal DeviceActiveXControlDialogCommand()
			: base("Device.ActiveXControlReferences", Resources.ActiveXControlDlg_ToolTipText, Resources.ActiveXControlDlg_NotEnabledErrorMessage)
		{
		}

		protected override bool IsAvailable()
		{
			return VeerunNativeMethods.isActiveXEnabled();
		}

		protected override void ShowEngineDialog()
		{
			IntPtr model = VeerunNativeMethods.activeXControlCreatModel();
			try
			{
				VeerunNativeMethods.activeXControlInitItem(model);
			}
			finally
			{
				VeerunNativeMethods.activeXControlFreeModel(model);
			}
			VeerunNativeMethods.relayoutActiveXControlMenu();
		}
	}

	/// <summary>
	/// The program's .NET assembly and COM type library references.
	/// </summary>
	class DeviceDotNetCOMDialogCommand : EngineReferencesDialogCommand
	{
		internal DeviceDotNetCOMDialogCommand()
			: base("Device.DotNetReferences", Resources.DotNetCOMDialog_ToolTipText, Resources.DotNetCOMDialog_NotEnabledErrorMessage)
		{
		}

		protected override bool IsAvailable()
		{
			return VeerunNativeMethods.isDotNetEnabled();
		}

		protected override void ShowEngineDialog()
		{
			try
			{
				VeerunNativeMethods.dotNetCOMDialogInitialize();
			}
			finally
			{
				VeerunNativeMethods.dotNetCOMDialogFree();
			}
		}
	}

	/// <summary>
	/// The .NET namespaces imported from the referenced assemblies; offered once the program
	/// references assemblies that have namespaces.
	/// </summary>
	class DeviceImportDotNetNamespacesCommand : EngineReferencesDialogCommand
	{
		internal DeviceImportDotNetNamespacesCommand()
			: base("Device.ImportDotNetNamespaces", Resources.ImportDotNetNamespace_Tooltips, Resources.DotNetCOMDialog_NotEnabledErrorMessage)
		{
		}

		protected override bool IsAvailable()
		{
			return VeerunNativeMethods.isDotNetEnabled() && VeerunNativeMethods.workspaceAssemblyNamespacesAvailable();
		}

		protected override void ShowEngineDialog()
		{
			IntPtr dialog = VeerunNativeMethods.dotNetNamespaceInitializeDialog(IntPtr.Zero, IntPtr.Zero);
			VeerunNativeMethods.dotNetNamespaceFreeDialog(dialog);
		}
	}
	#endregion

	#region Add-ins
	/// <summary>
	/// Opens the add-in manager, where add-ins are loaded, unloaded and set to load at start.
	/// </summary>
	class AddInManagerDialogCommand : CommandButtonBase
	{
		internal AddInManagerDialogCommand()
			: base("Tools.AddInManager")
		{
		}

		protected override void ExecuteCore()
		{
			AddInManager.Instance.ShowAddInManagerDialog();
		}
	}
	#endregion
}
