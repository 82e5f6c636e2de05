/*
 * Provides a minimal ISite that reports design mode by default, owns its own new empty container,
 * keeps a settable name and binds no component or services.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
namespace Evsatro
{
   public class ControlSite : ISite
   { 
      private System.ComponentModel.Container m_container;
      private bool m_bDesignMode;
      private string m_name;
      public ControlSite()
      {
      // Starts in design mode, so anything reading DesignMode sees true until a caller sets it
      // false.
      m_bDesignMode = true;
      m_container = new System.ComponentModel.Container();
      }
      public virtual IComponent Component
      {
         get
         {
            // No component is bound, so Component is always null.
            IComponent retval = null;
            return retval;
         }
      }
      public virtual IContainer Container
      {
         get
         {
            IContainer retval = m_container;
            return retval;
         }
      }
      public virtual bool DesignMode
      {
         get
         {
            bool retval = m_bDesignMode;
            return retval;
         }
         set
         {
            m_bDesignMode = value;
         }
      }
      public virtual string Name
      {
         get
         {
            string retval = m_name;
            return retval;
         }
         set
         {
            m_name = value;
         }
      }
      public virtual object GetService(Type serviceType)
      {
         // Every service request returns null, whatever serviceType is passed.
         object retval = null;
         return retval;
      }
   }
}
