/*
 * Declares a serializable delegate type for handlers taking a sender and PropertySpecEventArgs.
 */
using System;
using System.Drawing.Design;

[Serializable]
public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
