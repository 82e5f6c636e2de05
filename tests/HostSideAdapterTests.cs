/*
 * Tests the host-side adapter pairs: an object goes in through a ViewToContract adapter and comes
 * back out through a ContractToView adapter, and the result must act as the original would. The
 * tests check that objects reached through the wrapped view come back as the same instances. They
 * also check that writes and events pass through, that removing the last far handler detaches from
 * the source, and that a cancel set on the far side reaches the command. FakeSolution and
 * FakeProject are minimal views; FakeProject raises its event on each mode set and reports whether
 * any handler is attached.
 */
using System;
using System.Collections.Generic;
using Agilent.Vee.HostSideAdapter;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class HostSideAdapterTests
    {
        [Fact]
        public void ViewsSentThroughTheirContractsComeBackAsTheSameInstances()
        {
            FakeSolution solution = new FakeSolution();
            FakeProject project = new FakeProject(solution);
            solution.Projects.Add(project);

            // The solution is wrapped twice, so every call crosses both adapters. The asserts need
            // the very same project instance back, not a new wrapper.
            ISolution farSolution = new ISolutionContractToViewHostAdapter(new ISolutionViewToContractHostAdapter(solution));
            Assert.Same(project, farSolution.StartupProject);
            Assert.Equal(1, farSolution.Projects.Count);
            Assert.Same(project, farSolution.Projects[0]);

            IProject farProject = new IProjectContractToViewHostAdapter(new IProjectViewToContractHostAdapter(project));
            Assert.Same(solution, farProject.Solution);
            // A write through the far view has to reach the fake.
            farProject.ExecutionMode = ExecutionMode.Vee85;
            Assert.Equal(ExecutionMode.Vee85, project.ExecutionMode);
        }

        [Fact]
        public void EventsCrossUntilTheLastHandlerIsRemoved()
        {
            FakeProject project = new FakeProject(new FakeSolution());
            IProject farProject = new IProjectContractToViewHostAdapter(new IProjectViewToContractHostAdapter(project));
            List<ExecutionMode> seen = new List<ExecutionMode>();
            object sender = null;
            EventHandler<ExecutionModeEventArgs> handler = (s, e) => { sender = s; seen.Add(e.ExecutionMode); };

            farProject.ExecutionModeChanged += handler;
            // Only this change happens while the handler is attached, so Single proves the later
            // Vee8 change was not delivered.
            project.ExecutionMode = ExecutionMode.Vee9;
            farProject.ExecutionModeChanged -= handler;
            project.ExecutionMode = ExecutionMode.Vee8;

            Assert.Equal(ExecutionMode.Vee9, Assert.Single(seen));
            // The sender seen is the far view, not the fake. HasSubscribers being false shows that
            // the adapter let go of the fake's event once its last handler was removed.
            Assert.Same(farProject, sender);
            Assert.False(project.HasSubscribers);
        }

        [Fact]
        public void ACancelSetByAFarHandlerStopsTheCommandUpdate()
        {
            CommandBarButton command = new CommandBarButton("Tools", "Scan", "Scan");
            ICommand farCommand = new ICommandContractToViewHostAdapter(new ICommandViewToContractHostAdapter(command));
            bool updated = false;
            // The handler sets Cancel on the far side, and UpdateState must then skip raising
            // UpdatedState.
            farCommand.UpdatingState += (s, e) => e.Cancel = true;
            command.UpdatedState += (s, e) => updated = true;

            command.UpdateState();

            Assert.False(updated);
        }

        private class FakeSolution : ISolution
        {
            private readonly List<IProject> m_projects = new List<IProject>();

            public string Name { get { return "Solution1"; } }
            public bool Modified { get { return false; } }
            public IList<IProject> Projects { get { return m_projects; } }
            /// <summary>
            /// Always the first project; an empty list makes this throw.
            /// </summary>
            public IProject StartupProject { get { return m_projects[0]; } }
        }

        private class FakeProject : IProject
        {
            private readonly ISolution m_solution;
            private ExecutionMode m_executionMode;

            public FakeProject(ISolution solution)
            {
                m_solution = solution;
            }

            public event EventHandler<ExecutionModeEventArgs> ExecutionModeChanged;

            public bool HasSubscribers { get { return ExecutionModeChanged != null; } }
            public ICodeModel CodeModel { get { return null; } }
            public ISolution Solution { get { return m_solution; } }

            public ExecutionMode ExecutionMode
            {
                get { return m_executionMode; }
                set
                {
                    // The field is set before the event fires, so a handler reading ExecutionMode
                    // sees the new value. The event fires on every set, even when the value is
                    // unchanged.
                    m_executionMode = value;
                    if (ExecutionModeChanged != null)
                    {
                        ExecutionModeChanged(this, new ExecutionModeEventArgs(value));
                    }
                }
            }

            public string GetExecutionModeName() { return m_executionMode.ToString(); }
            public void Merge(string fileName) { throw new NotSupportedException(); }
            public void MergeLibrary(string fileName) { throw new NotSupportedException(); }
        }
    }
}
