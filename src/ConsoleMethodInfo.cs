/*
 * Holds a reflected method, its parameter types and the object to invoke it on, all fixed at
 * construction.
 */
using System;
using System.Reflection;


public class ConsoleMethodInfo {
    public readonly MethodInfo method;
    public readonly Type[] parameterTypes;
    public readonly object instance;

    public ConsoleMethodInfo(MethodInfo method, Type[] parameterTypes, object instance) {
        this.method = method;
        this.parameterTypes = parameterTypes;
        this.instance = instance;
    }
}
