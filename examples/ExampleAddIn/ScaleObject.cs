/*
 * Computes y as the sum of its data inputs times a factor, and keeps that factor as its saved
 * object data. The host drives it once per run: PreRun clears y, Execute reads the inputs and
 * writes either y or an error text, and PostRun shows y in the label that GetControl hands out.
 * The terminal methods add or remove inputs by name. GetCurrentApplication stores the application
 * that ShowHelp later writes through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Agilent.Vee.Extensibility;

namespace ExampleAddIn
{
    /// <summary>
    /// An example extensible object: its output y is the sum of its data inputs (x at first)
    /// times a factor, which it keeps as its object data; its control shows the last result.
    /// </summary>
    public class ScaleObject : IExtensibleVeeObject
    {
        private readonly List<EvoTerminal> m_dataInputs = new List<EvoTerminal>();
        private readonly List<EvoTerminal> m_dataOutputs = new List<EvoTerminal>();
        private readonly List<EvoTerminal> m_controlInputs = new List<EvoTerminal>();
        private readonly Label m_label = new Label();
        private IApplication m_application;
        /// <summary>
        /// Starts at 2 until SetObjectData replaces it; for example, with x = 3 and an added input
        /// of 4.5, y is (3 + 4.5) * 2 = 15.
        /// </summary>
        private double m_factor = 2;

        public ScaleObject()
        {
            m_dataInputs.Add(new EvoTerminal("x", typeof(double)));
            m_dataOutputs.Add(new EvoTerminal("y", typeof(double)));
        }

        public event EventHandler ModifiedSet;
        public event EventHandler TerminalChanged;

        public string Title { get { return "Scale"; } }
        public IList<EvoTerminal> DataInputs { get { return m_dataInputs; } }
        public IList<EvoTerminal> DataOutputs { get { return m_dataOutputs; } }
        public IList<EvoTerminal> ControlInputs { get { return m_controlInputs; } }
        public string ErrorOutput { get; set; }
        public int DefaultWidth { get { return 160; } }
        public int DefaultHeight { get { return 40; } }

        public void PreRun()
        {
            // Clearing y first means a run that stops on a bad input leaves y null rather than
            // holding the previous result.
            m_dataOutputs[0].Value = null;
        }

        public void Execute()
        {
            double sum = 0;
            foreach (EvoTerminal input in m_dataInputs)
            {
                // The test matches a boxed double only, so an int value also counts as not a
                // number; the first bad input stops the loop before y is set.
                if (!(input.Value is double))
                {
                    ErrorOutput = "Input " + input.Name + " is not a number.";
                    return;
                }
                sum += (double)input.Value;
            }
            m_dataOutputs[0].Value = sum * m_factor;
        }

        public void PostRun()
        {
            // String concatenation turns a null y into an empty string, so after a failed run the
            // label reads "y = ".
            m_label.Text = "y = " + m_dataOutputs[0].Value;
        }

        public void SetObjectData(string data)
        {
            m_factor = double.Parse(data, CultureInfo.InvariantCulture);
        }

        public string GetObjectData()
        {
            // The round-trip format lets SetObjectData parse back the exact same double, and the
            // invariant culture keeps the decimal point the same on every machine.
            return m_factor.ToString("R", CultureInfo.InvariantCulture);
        }

        public void ShowHelp()
        {
            // Needs GetCurrentApplication to have run first, since m_application stays null until
            // then.
            m_application.OutputWindow.GetPane("General").WriteLine("Scale: y is the sum of the inputs times " + GetObjectData() + ".");
        }

        public Control GetControl()
        {
            return m_label;
        }

        public void InputEvoTerminalAdded(string name)
        {
            m_dataInputs.Add(new EvoTerminal(name, typeof(double)));
        }

        public void InputEvoTerminalRemoved(string name)
        {
            // Removes every input with that name, duplicates included, and x as well if that name
            // is given.
            m_dataInputs.RemoveAll(terminal => terminal.Name == name);
        }

        public void ControlEvoTerminalAdded(string name)
        {
            m_controlInputs.Add(new EvoTerminal(name, typeof(object)));
        }

        public void ControlEvoTerminalRemoved(string name)
        {
            m_controlInputs.RemoveAll(terminal => terminal.Name == name);
        }

        public void GetCurrentApplication(IApplication application)
        {
            m_application = application;
        }
    }
}
