/*
 * Handler signature taking a sender and a plain System.EventArgs.
 */
using System;

public delegate void ChangedEventHandler(object sender, EventArgs e);
