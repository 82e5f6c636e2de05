using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide
{
   ///<summary>
   ///The top level application controller object. Coordinates app responsibilities among sub-controllers.    
   ///</summary>
   public class AppController
   {
      private static AppControllerBase m_currentController = null;

      #region Entry Point
      //Call this only once at starting application point.
      [DllImport("shell32.dll", SetLastError = false)]
      [SuppressUnmanagedCodeSecurity]
      public static extern void SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string AppID);

      /// <summary>
      /// Create the appropriate controller based on the flavor.
      /// Normally, this static method is normally called from the VEE Application object.
      /// </summary>
      /// <param name="flavor"></param>
      /// <returns></returns>
      public static AppControllerBase CreateController(int flavor)
      {
         // The first call fixes the controller for the process; later calls return it whatever
         // flavor they pass, so the taskbar ID is never set twice.
         if (m_currentController != null)
         {
            return m_currentController;
         }

         // Any flavor other than the run-only one gets the full development controller.
         if (flavor == Flavor.VeeRunOnly)
         {
            // In Windows 7, this must be called (once) prior to creating any app windows.
            // If the app paths don't match this, then the generic taskbar icon will be 
            // shown due to the PowsShell.exe that is hosting the .NET CLR.
            SetApplicationUserModelId("Agilent.VEE.RunTime");
            m_currentController = AppControllerRuntime.Instance;
         }
         else
         {
            m_currentController = AppControllerPro.Instance;
         }
         return m_currentController;
      }

      /// <summary>
      /// Returns the current app controller
      /// </summary>
      public static AppControllerBase Controller
      {
         // Null until CreateController has run.
         get { return m_currentController; }
      }

      /// <summary>
      /// Returns a bitmap from the resource managed by the current controller, 
      /// identified by its name
      /// </summary>
      /// <param name="name"></param>
      /// <returns></returns>
      public static Bitmap GetBitmapResourceByName(string name)
      {
         // Lookup goes through the base class, so it does not depend on which controller was
         // created.
         return AppControllerBase.GetBitmapResourceByName(name);
      }

      private static void SetApplicationUserModelId(string appId)
      {
         Version osVer = System.Environment.OSVersion.Version;
         // Major 6 with Minor 1 or more, or any Major above 6, is Windows 7 or later; for example
         // 6.1 passes and 6.0 does not. Older systems lack this shell32 entry point, so calling it
         // there would fail.
         if (osVer.Major > 6 || (osVer.Major == 6 && osVer.Minor >= 1))
         {
            // Windows 7 or later
            SetCurrentProcessExplicitAppUserModelID(appId);
         }
      }

      #endregion
   }
}
