/*
 * Declares the marker attribute that Mono's native-callback convention looks up by name.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
