// Stand-in for the SDKs' StringValue attribute (global namespace): the string an enum value is sent as.
using System;

public class StringValueAttribute : Attribute
{
    public string StringValue { get; }

    public StringValueAttribute(string value) { StringValue = value; }
}
