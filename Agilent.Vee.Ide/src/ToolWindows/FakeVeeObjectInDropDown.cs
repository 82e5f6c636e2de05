using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// This is the fake VeeObject(View) used in dropdown list.
    /// Note that the FakeVeeObjectInDropDown cannot respond
    /// to any other method of VeeObject(View).
    /// But we should not call them anyway. 
    /// </summary>
    class FakeVeeObjectViewInDropDown : VeeView
    {
        /// <summary>
        /// Wraps a zero handle; the combo text comes from FullName of the wrapped fake object.
        /// </summary>
        internal FakeVeeObjectViewInDropDown(string fullName)
            : base(IntPtr.Zero, new FakeVeeObjectInDropDown(fullName))
        {
        }

        // If the program calls this, it indicates the program's logic is wrong.
        // So throw an InvalidOperationException to make the program fail-fast.
        public override IntPtr Target
        {
            // Every caller that reads Target must screen out the placeholders first, as
            // OnComboBoxSelectedIndexChanged does by comparing against NoneSelected and
            // MultipleSelected.
            get
            {
                throw new InvalidOperationException("Cannot ask for Target of a FakeVeeObjectInDropDown");
            }
        }
    }


    /// <summary>
    /// This is the fake VeeObject used in dropdown list.
    /// 
    /// If the instance is wrapped in a VeeView (constucted with a null handle),
    /// then the VeeView can response to interface IVeeView and IVeeObject. That's what 
    /// we want.
    /// 
    /// </summary>
    class FakeVeeObjectInDropDown : IVeeObject
    {
        private string m_fullName;

        public FakeVeeObjectInDropDown(string fullName)
        {
            m_fullName = fullName;
        }
    
        //we do need FullName property, as we need to fullfil field "Text" in combobox
        
        #region IVeeObject Members

        public string Id
        {
            // Every member except FullName throws NotSupportedException, so a placeholder can only
            // be displayed.
            get { throw new NotSupportedException(); }
        }

        public ICodeModel CodeModel
        {
            get { throw new NotSupportedException(); }
        }

        public string Title
        {
            get { throw new NotSupportedException(); }
        }

        public string FullName
        {
            get { return m_fullName; }
        }

        public string DeviceName
        {
            get { throw new NotSupportedException(); }
        }

        public IContext Context
        {
            get { throw new NotSupportedException(); }
        }

        public string Description
        {
            get { throw new NotSupportedException(); }
        }


        // Since they are not shown in combobox, they willn't be involved.
        // Thereby no need to implement them.
        public void MakeVisible()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing here ever raises this event.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged;

        #endregion
    }

}
