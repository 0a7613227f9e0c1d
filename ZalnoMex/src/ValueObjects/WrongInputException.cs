/*
 * Signals rejected user input and names the input field that should receive focus. The
 * message-only constructor sets None, and the serialization constructor leaves ToFocus at the
 * enum's default value.
 */
using System;
using System.Runtime.Serialization;

using Utilities.Enums;

namespace ZalnoMex.ValueObjects
{
  [Serializable]
  public class WrongInputException : Exception
  {
    public WrongInputException(string message) : base(message)
    {
      ToFocus = InputFields.None;
    }

    public WrongInputException(string message, InputFields toFocus) : base(message)
    {
      ToFocus = toFocus;
    }

    protected WrongInputException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    
    public InputFields ToFocus { get; }
  }
}
