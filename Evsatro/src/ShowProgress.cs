/*
 * Declares a serializable delegate type for handlers taking a sender and ShowProgressArgs.
 */
using System;

[Serializable]
public delegate void ShowProgressHandler(object sener, ShowProgressArgs e);
