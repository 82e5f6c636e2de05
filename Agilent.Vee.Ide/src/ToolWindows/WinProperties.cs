/*
 * Defines two plain enumerations: one set of icon kinds, mostly for nodes plus one zoom entry, and
 * the kinds of container that node data can sit in.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
    #region IconType
    public enum IconType
    {
        NodeGlobal,
        NodeLibrary,
        NodeLocal,
        NodeInputTerm,
        NodeOutputTerm,
        NodeNormal,
        NodeStatic,
        NodeReadOnly,
        NodeAttribute,
        Zoom
    }
    #endregion

    #region NodeDataContainerType
    public enum NodeDataContainerType
    {
        Scope,
        Simple,
        Array,
        Collection
    }
    #endregion
}
