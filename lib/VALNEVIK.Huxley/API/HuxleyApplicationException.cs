/*
 * An application exception that carries only a message, which it passes to Exception.
 */
using System;

namespace VALNEVIK.Huxley.API
{
    public class HuxleyApplicationException : Exception
    {
        public HuxleyApplicationException(string message)
            : base(message)
        {
        }
    }
}
