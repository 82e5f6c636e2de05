using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.ErrorManagement; 

namespace Agilent.Vee.UIControls
{
    /// <summary>
    /// This component represents the UI container that hosts a Extensible VEE Object and is used by VEE runtime
    /// to render the entire EVO at design time, run time and maintain the back compatibility.
    /// </summary>
    public class ExVeeObjectHost : UserControl
    {
        /// <summary>
        /// If the EVO manager service is absent, no EVO is created and m_evo stays null.
        /// DefaultSize and ObjectData allow for that. The other members expect m_evo to be set.
        /// </summary>
        public ExVeeObjectHost(string addInFullName, string assemblyName)
        {
            IEvoManager evoManager = ServiceManager.Instance.GetService(typeof(SEvoManager)) as IEvoManager;
            if (null != evoManager)
            {
                try
                {
                    m_evo = evoManager.CreateEvo(addInFullName, assemblyName);                    
                }
                catch (Exception e)
                {
                  ReportError(e); 
                  return;
                }

                // The EVO receives the application before its events are hooked and its control is
                // taken.
                IApplication application = (IApplication)ServiceManager.Instance.GetService(typeof(SApplication));
                m_evo.GetCurrentApplication(application);
                m_evo.ModifiedSet += new EventHandler(this.m_evo_ModifiedSet);
                m_evo.TerminalChanged += new EventHandler(this.m_evoTerminalChanged);

                this.BackColor = SystemColors.Control;
                Control control = m_evo.GetControl();
                // Layout is suspended so the docked control is laid out once.
                this.SuspendLayout();
                if (null != control)
                {
                    control.Dock = DockStyle.Fill;
                    this.Controls.Add(control);
                }
                this.ResumeLayout(false); 

                // The terminal tables are built last, from the EVO's terminal lists.
                InitTerminalsInfo();
            }

        }

        /// <summary>
        /// Detail text is queued with addErrorInfo before reportError raises the EVO-failed number,
        /// so the two appear together.
        /// </summary>
        private static void ReportError(Exception e)
        {
            string errorDesc =
                Agilent.Vee.ErrorManagement.ErrorUtils.GetVeeErrorInfoFromDotNetException(e);
            VeerunNativeMethods.addErrorInfo(errorDesc);

            short err = VeerunNativeMethods.veeErrorNumberForEvoFailed();
            VeerunNativeMethods.reportError(err);
        }
        
        /// <summary>
        /// The base Control constructor reads DefaultSize before this constructor's body runs. At
        /// that point m_evo is null and the 200 by 200 fallback applies.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                if (m_evo != null)
                    return new Size(m_evo.DefaultWidth, m_evo.DefaultHeight);
                else
                    return new Size(200, 200);
            }
        }

        /// <summary>
        /// Expose the property for the VEE to get the size of the object.
        /// The default size is used when the object is of default size.
        /// </summary>
        public Size DefaultEvoSize
        {
            get { return DefaultSize; }
        }

        /// <summary>
        /// Gets the number of terminals of the specified type.
        /// </summary>
        /// <param name="pinType">The pin types.</param>
        public int GetNumOfTerminals(int pinType)
        {
            // pinType indexes the tables built in InitTerminalsInfo: 0 data inputs, 1 data
            // outputs, 2 control inputs. Other values throw ArgumentOutOfRangeException.
            return m_terminalNames[pinType].Count;
        }

        /// <summary>
        /// Gets the name of the terminal at the specified index. 
        /// </summary>
        /// <param name="index">The index of the terminals.</param>
        /// <param name="pinType">The type of the terminals: input/output or control</param>
        public string GetTerminalName(int index, int pinType)
        {
            return m_terminalNames[pinType][index];
        }

        /// <summary>
        /// Returns the name of the data type associated with the terminal.
        /// </summary>
        /// <param name="terminalName">The terminal for which data type is required.</param>
        /// <param name="pinType">The type of the terminals.</param>
        public DataTypeSchema GetVeeDataTypeOfTerminal(string terminalName, int pinType)
        {            
            Type dataType = GetDataTypeOfTerminal(terminalName, m_terminalNames[pinType], m_terminalTypes[pinType]);

            // Every path assigns both fields before returning. A name with no known type yields
            // DataType 0 and Dimension 0.
            DataTypeSchema dataSchema;
            if (dataType == null)
            {
                dataSchema.DataType = 0;
                dataSchema.Dimension = 0;
                return dataSchema;
            }

            // Jagged nesting counts its levels, while a single array uses its own rank. So int[][]
            // gives 2 and int[,,] gives 3. For int[,][] the nesting wins: element int[] gives
            // extraRank 2, and the outer rank of 2 is ignored.
            if (dataType.IsArray)
            {
                Type elementType = dataType.GetElementType(); 
                                              
                int extraRank = 1;

                while (elementType.IsArray)
                {
                    extraRank++;
                    elementType = elementType.GetElementType(); 
                }

                dataSchema.DataType = MapDotNetDataTypeToVeeDataType(elementType); 
                if (extraRank > 1)
                {
                    dataSchema.Dimension = extraRank;
                }
                else
                {
                    dataSchema.Dimension = dataType.GetArrayRank();
                }
            }
            else
            {
                dataSchema.DataType = MapDotNetDataTypeToVeeDataType(dataType);
                dataSchema.Dimension = 0;
            }

            return dataSchema;
        }
        /// <summary>
        /// Sets the runtime value on the input terminal of the EVO.
        /// </summary>
        /// <param name="terminalName">The input terminal on which value is to be set.</param>
        /// <param name="value">The runtime value that is to be set.</param>
        /// <param name="pinType">The type of the terminals.</param>
        public void SetValueOnInputTerminal(string terminalName, object value, int pinType)
        {
            IList<EvoTerminal> terminalList = m_evo.DataInputs;

            // Only pinType 2 selects control inputs; every other value uses data inputs. The
            // position comes from the name table for that pinType, which was built from the same
            // list.
            if (pinType == (int)PinType.ControlInput)
            {
                terminalList  = m_evo.ControlInputs;                
            }   
            
            int index = m_terminalNames[pinType].IndexOf(terminalName);
            // An unknown terminal name is ignored.
            if (index >= 0)
            {
                EvoTerminal terminal = terminalList[index];
                terminal.Value = value;
            }
        }

        /// <summary>
        /// Gets the value on the output terminal of the EVO.
        /// </summary>
        /// <param name="terminalName">The output terminal on which value is to be fetched.</param>
        public object GetValueOfOutputTerminal(string terminalName)
        {
            // Output values always use table 1, the data outputs.
            int index = m_terminalNames[(int)PinType.DataOutput].IndexOf(terminalName);
            if (index >= 0)
            {
                EvoTerminal terminal = m_evo.DataOutputs[index];
                return terminal.Value;
            }
            else
                return null; 
        }

        /// <summary>
        /// Renders the EVO as the composition of control part, terminal labels etc. to a single
        /// standalone bitmap.
        /// </summary>
        /// <returns>The rendered bitmap of the behavioral entity.</returns>
        public Bitmap RenderToBitmap()
        {
            // Bounds is in parent coordinates. The rectangle is moved to 0,0 so the whole control
            // lands inside the bitmap.
            Bitmap bmp = new Bitmap(this.Width, this.Height,this.CreateGraphics());
            Rectangle rect = this.Bounds;
            rect.Location = new Point(0, 0);
            this.DrawToBitmap(bmp, rect);
            return bmp;
        }

        public void AddedTerminalEvent(string terminalName, int pinType)
        {
            // Output terminals (pinType 1) are not forwarded to the EVO.
            if (pinType == (int)PinType.DataInput)
                m_evo.InputEvoTerminalAdded(terminalName);
            else if (pinType == (int)PinType.ControlInput)
                m_evo.ControlEvoTerminalAdded(terminalName);
        }

        public void RemovedTerminalEvent(string terminalName, int pinType)
        {
            if( pinType == (int)PinType.DataInput)
                m_evo.InputEvoTerminalRemoved(terminalName);
            else if (pinType == (int)PinType.ControlInput)
                m_evo.ControlEvoTerminalRemoved(terminalName);
        }

        /// <summary>
        /// Pass in the VEE_VIEW beh_ent belongs to, so that we can mark the view modified if there is property change.
        /// </summary>
        /// <param name="aEvoView">The pointer to EVO view.</param>
        public void RefEvoView(IntPtr aEvoView)
        {
            // This must be set before the EVO raises ModifiedSet or TerminalChanged, because both
            // handlers pass it to native code.
            m_evoView = aEvoView;
        }
        
        private void m_evo_ModifiedSet(object sender, EventArgs e)
        {
            VeerunNativeMethods.evoSetModified(m_evoView);
        }

        private void m_evoTerminalChanged(object sender, EventArgs e)
        {            
            // The tables are rebuilt before the native side is told, so its terminal queries see
            // the new lists.
            InitTerminalsInfo();

            VeerunNativeMethods.evoTerminalChanged(m_evoView);            
        }

        /// <summary>
        /// Returns the default title of the EVO.
        /// </summary>
        /// <value>Returns the default title of the behavioral entity.</value>
        public string DefaultTitle
        {
            get { return m_evo.Title;}
        }

        /// <summary>
        /// Calls the PreRun of the BEH_ENT.
        /// </summary>
        public void PreRun()
        {
            m_evo.PreRun();
        }

        /// <summary>
        /// Calls the PostRun of the BEH_ENT.
        /// </summary>
        public void PostRun()
        {
            m_evo.PostRun();
        }

        /// <summary>
        /// Calls the Execute function of the BEH_ENT.
        /// </summary>
        public void Execute()
        {
            // Old error text is cleared first, so only this run's errors are reported.
            if( !String.IsNullOrEmpty(m_evo.ErrorOutput ) ) 
            {
                m_evo.ErrorOutput = String.Empty; 
            }

            try
            {
                m_evo.Execute();
            }
            catch (Exception e)
            {
                ReportError(e); 
            }
            // An EVO can report failure through ErrorOutput without throwing. Both that and an
            // exception end in reportError.
            if (!String.IsNullOrEmpty(m_evo.ErrorOutput))
            {
                VeerunNativeMethods.addErrorInfo("An error occured when running the Extensible VEE Object!");
                VeerunNativeMethods.addErrorInfo("Error message: " + m_evo.ErrorOutput);
                short err = VeerunNativeMethods.veeErrorNumberForEvoFailed(); 
                VeerunNativeMethods.reportError(err);
            }
        }

        /// <summary>
        /// Gets or sets the local Data associated with the BEH_ENT.
        /// </summary>
        /// <value>Gets or sets the local Data of the behavioral entity.</value>
        public string ObjectData
        {
            get 
            { 
                if(m_evo!= null) 
                { 
                    return m_evo.GetObjectData(); 
                } 
                else 
                { 
                    return String.Empty; 
                }
            }
            set 
            {
                if (m_evo != null)
                {
                    m_evo.SetObjectData(value);
                }
            }
        }

        
        /// <summary>
        /// Calls the ShowHelp method of BEH_ENT.
        /// </summary>
        public void ShowHelp()
        {
            m_evo.ShowHelp();
        }

        /// <summary>
        /// A table's list position is its pinType, in the order the three lists are added below.
        /// </summary>
        private void InitTerminalsInfo()
        {
            m_terminalNames = new List<List<string>>();
            m_terminalTypes = new List<List<Type>>();

            List<string> names = null;
            List<Type> types = null;

            List<IList<EvoTerminal>> terminals = new List<IList<EvoTerminal>>();
            terminals.Add(m_evo.DataInputs);
            terminals.Add(m_evo.DataOutputs);
            terminals.Add(m_evo.ControlInputs);
             
            for (int i = 0; i < (int)PinType.NumOfPinType; i++)
            {
                BuildTerminalInfo(out names, out types, terminals[i]);
                m_terminalNames.Add(names);                
                m_terminalTypes.Add(types);                
            }
        }

        private static void BuildTerminalInfo(out List<string> names, out List<Type> types, IList<EvoTerminal> terminals)
        {
            names = new List<string>();
            types = new List<Type>();

            // A null or empty list still yields empty tables, so counts read as 0 instead of
            // failing.
            if (terminals == null || terminals.Count == 0)
                return;
            foreach (EvoTerminal terminal in terminals)
            {
                names.Add(terminal.Name);
                types.Add(terminal.RequiredDataType);                
            }          
        }

        private static Type GetDataTypeOfTerminal(string terminalName, List<string> names,
                        List<Type> types)
        {            
            Type dataType = null;
            int index = names.IndexOf(terminalName);

            // Guards against the name and type lists differing in length.
            if (index >= 0 && index < types.Count)
            {
                dataType = types[index];
            }

            return dataType;                               
        }


        /// <summary>
        /// Matching is by exact type. Any other type, including nullable or derived ones, maps to
        /// AnyType.
        /// </summary>
        private static int MapDotNetDataTypeToVeeDataType(Type type)
        {
            VeeDataType veeDataType = VeeDataType.AnyType; 

            // Unsupported EVO DataTypes: unit, unit-string pair, 
            //                            Complex, DateTime, 
            //                            Scalar (Can't distinguish the double type as scalar and double, 
            //                                    since double type can be set too).
            if (type.Equals(typeof(System.String)))
            {
                veeDataType = VeeDataType.String;
            }
            else if (type.Equals(typeof(System.Byte)))
            {
                veeDataType = VeeDataType.Byte;
            }
            else if (type.Equals(typeof(Boolean)))
            {
                veeDataType = VeeDataType.Boolean;
            }
            else if (type.Equals(typeof(UInt16)))
            {
                veeDataType = VeeDataType.Word;
            }
            else if (type.Equals(typeof(Int16)))
            {
                veeDataType = VeeDataType.Short;
            }
            else if (type.Equals(typeof(Int32)))
            {
                veeDataType = VeeDataType.Long;
            }
            else if (type.Equals(typeof(Int64)))
            {
                veeDataType = VeeDataType.LongLong;
            }
            else if (type.Equals(typeof(float)))
            {
                veeDataType = VeeDataType.Float;
            }
            else if (type.Equals(typeof(double)))             
            {
                veeDataType = VeeDataType.Double;             
            }
            
            return (int)veeDataType; 
        }
    
        private IExtensibleVeeObject m_evo;
        private List<List<string>> m_terminalNames;
        private List<List<Type>> m_terminalTypes;
        private IntPtr m_evoView; 
                      
    }
}
