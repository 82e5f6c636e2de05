using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using System.Runtime.InteropServices;


namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Represents the current VEE program root control file.
    /// </summary>
    public class Solution : ISolution, ISolutionInternal, ICodeModelGetVeeObjectInternal
    {
        private List<IProject> m_projects = new List<IProject>();
        private string m_sourceFileName = string.Empty;

        /// <summary>
        /// Constructor <c>Solution</c>.
        /// </summary>
        public Solution()
        {
            // Assumes the application service is registered; if it is not, the cast yields null
            // and the subscription throws.
            IApplication app =
                ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            app.SolutionOpened += new EventHandler<SolutionEventArgs>(HandleSolutionOpened);
            app.SolutionClosed += new EventHandler(HandleSolutionClosed);

            // Built at construction, so the startup project reflects whichever root file is loaded
            // at that moment.
            CreateSolutionInfo();

        }

        private void CreateSolutionInfo()
        {
            // The native call returns an ANSI string pointer; a null pointer gives a null name
            // here, unlike UpdateSolutionName, which falls back to the untitled text.
            m_sourceFileName = Marshal.PtrToStringAnsi(VeerunNativeMethods.slnGetRootCarrierFileName());
            IProject project = new Project(this, m_sourceFileName);
            m_projects.Add(project);
        }

        /// <summary>
        /// Every time solution closed, this method will be executed
        /// </summary>
        /// <param name="sender">Invocation object</param>
        /// <param name="e">additional information about VEE solution</param>
        private void HandleSolutionClosed(object sender, EventArgs e)
        {
            IApplication app =
                ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            // Unsubscribing with a new delegate works because delegate equality compares target
            // and method.
            app.SolutionOpened -= new EventHandler<SolutionEventArgs>(HandleSolutionOpened);
            app.SolutionClosed -= new EventHandler(HandleSolutionClosed);
            // After close, StartupProject, Projects and GetVeeObjectFromPointer fail on the null
            // list, so this instance must not be used again.
            m_projects = null;

        }

        /// <summary>
        /// Every time solution opened, this method will be executed
        /// </summary>
        /// <param name="sender">Invocation object</param>
        /// <param name="e">additional information about VEE solution</param>
        private void HandleSolutionOpened(object sender, SolutionEventArgs e)
        {

        }


        /// <summary>
        /// Gets a value indicating whether the object has been modified since it was last saved or loaded.
        /// </summary>
        public bool Modified
        {
            get
            {
                return VeerunNativeMethods.rootCtxIsModified();
            }

            set
            {
                VeerunNativeMethods.slnSetModified(value);
            }
        }

        #region ISolution Members

        /// <summary>
        /// Gets the name of the project which is current vee file name, not full path name.
        /// For example untitled
        /// </summary>
        string ISolution.Name
        {
            get
            {
                return m_sourceFileName;
            }
        }

        /// <summary>
        /// Gets a project object which is corresponding to current vee file.
        /// </summary>
        public IProject StartupProject
        {
            get
            {
                // There is always exactly one project, added in CreateSolutionInfo, so index 0 is
                // the startup project.
                return m_projects[0];
            }
        }

        /// <summary>
        /// Gets all projects object. One vee file corresponding to one project.
        /// </summary>
        public System.Collections.Generic.IList<IProject> Projects
        {
            get
            {
                return m_projects;
            }
        }

        /// <summary>
        /// This method will return IVeeObjectView of the point of VeeObject. IVeeObjectView and VeeObject contain the same important object communicate with VEE engine.
        /// </summary>
        public IVeeObjectView GetVeeObjectViewFromPointer(IntPtr carrier)
        {
            ICodeModelGetVeeObjectInternal model = this;
            // The carrier pointer is turned into its model pointer before lookup, because projects
            // are searched by model pointer, not carrier.
            IntPtr objCptr = VeerunNativeMethods.carrierGetModel(carrier);
            IVeeObject veeobject = model.GetVeeObjectFromPointer(objCptr);
            return new VeeObjectView(carrier, veeobject);
        }

        /// <summary>
        /// Gets the user object view of the given context carrier.
        /// </summary>
        /// <param name="contextCarrier"></param>
        /// <returns></returns>
        public IContextWindow GetUserObjectViewFromPointer(IntPtr contextCarrier)
        {
            ICodeModelGetVeeObjectInternal model = this;
            IntPtr objCptr = VeerunNativeMethods.carrierGetModel(contextCarrier);
            IVeeObject veeobject = model.GetVeeObjectFromPointer(objCptr);
            // If the object is not a context, null is passed on to the window.
            IContext context = veeobject as IContext;
            return new ContextWindow(contextCarrier, context);
        }

        /// <summary>
        /// After open, save af, title bar need to change. 
        /// </summary>
        public void UpdateSolutionName()
        {
            m_sourceFileName = Marshal.PtrToStringAnsi(VeerunNativeMethods.slnGetRootCarrierFileName());
            // A null native name, meaning no file yet, shows the untitled text in the title bar.
            if (m_sourceFileName == null)
            {
                m_sourceFileName = Resources.MainForm_UntitledSolution;
            }
        }

        #endregion

        #region ICodeModelGetVeeObjectInternal Members
        /// <summary>
        /// Given an object pointer returned from eV2FindParentObject, eV2GetContainedObject, 
        /// or c2pFindObjAsV2Obj, or given a carrier pointer returned from 
        /// eV2FindCarrierInCtxContainer or c2pGetAttachedC2P(which are used to get Device Carrier's pObj), 
        /// this method returns the corresponding VeeObject's IVeeObject.
        /// </summary>
        /// <param name="anNPortDevice">
        /// A non-null pointer to a VEE language object. Representation of VBasic objects
        /// </param>
        /// <returns>Get IVeeobject in visual SDK. can't throw any exception at all.</returns>
        public IVeeObject GetVeeObjectFromPointer(IntPtr anNPortDevice)
        {
            // The first project whose code model knows the pointer wins; projects without an
            // internal code model are skipped.
            foreach (IProject item in m_projects)
            {
                if (item != null)
                {
                    ICodeModelGetVeeObjectInternal codeModel = item.CodeModel as ICodeModelGetVeeObjectInternal;
                    if (codeModel != null)
                    {
                        IVeeObject found = codeModel.GetVeeObjectFromPointer(anNPortDevice);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        #endregion
    }


}
