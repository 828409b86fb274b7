/*
 * An exception type carrying no message, data or inner exception.
 */
using System;

public class InvalidHashException : Exception
{
    public InvalidHashException() : base(){}
}
