/*
 * Attribute that can be placed only on methods; its constructor takes a reason string.
 */
using System;

namespace Selravik.Core.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SkipGlobalTransactionForCurrentRequestAttribute : Attribute
    {
        public SkipGlobalTransactionForCurrentRequestAttribute(string reason)
        {
        }
    }
}
