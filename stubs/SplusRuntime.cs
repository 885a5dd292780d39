// Stand-in for the Crestron control processor's SIMPL+ runtime (Crestron.SimplSharp,
// Crestron.Logos.SplusLibrary, Crestron.Logos.SplusObjects), which is not to be had here.
// It holds only what the module calls, plus the host's side of its signals, as a SIMPL program uses them.
using System;
using System.Collections.Generic;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Crestron.SimplSharp
{
    public class CCriticalSection { }

    public class CEvent : EventWaitHandle
    {
        public CEvent() : base(false, EventResetMode.AutoReset) { }
        public bool Wait(int timeOutInMs) => WaitOne(timeOutInMs);
    }

    public class CMutex
    {
        readonly Mutex mutex = new Mutex();
        public void Close() => mutex.Close();
        public void ReleaseMutex() => mutex.ReleaseMutex();
        public bool WaitForMutex() => mutex.WaitOne();
    }
}

namespace Crestron.Logos.SplusLibrary
{
    // SIMPL+ string functions: positions are 1-based, 0 means not found.
    public static class Functions
    {
        public static bool TestForTrue(int value) => value != 0;
        public static int Length(CrestronString source) => source.Value.Length;
        public static int Find(string what, CrestronString source) => source.Value.IndexOf(what, StringComparison.Ordinal) + 1;
        public static string ItoA(int value) => value.ToString();

        public static string Remove(string delimiter, CrestronString buffer)
        {
            int found = Find(delimiter, buffer);
            if (found == 0) return "";
            string removed = buffer.Value.Substring(0, found - 1 + delimiter.Length);
            buffer.Value = buffer.Value.Substring(removed.Length);
            return removed;
        }

        public static string Mid(CrestronString source, int start, int count)
        {
            int from = Math.Min(start - 1, source.Value.Length);
            return source.Value.Substring(from, Math.Min(count, source.Value.Length - from));
        }
    }
}

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII }

    public class SignalEventArgs : EventArgs { }
    public class SplusExecutionContext { public int SourceCodeLine; }

    public class InputChangeHandlerWrapper
    {
        public readonly Func<object, object> Handler;
        public InputChangeHandlerWrapper(Func<object, object> handler, bool unused) { Handler = handler; }
        /// <summary>
        /// Handlers run in turn on the caller's thread and finish before SetValue or Receive
        /// returns. The SIMPL+ runtime runs each event on a thread of its own instead.
        /// </summary>
        internal static void RunAll(List<InputChangeHandlerWrapper> handlers)
        {
            foreach (var wrapper in handlers) wrapper.Handler(new SignalEventArgs());
        }
    }

    public abstract class SplusObject
    {
        public readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new();
        public readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new();
        public readonly Dictionary<uint, BufferInput> m_StringInputList = new();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new();
        public SplusStructureBase NVRAM;

        protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding) { }
        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();
        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) => new SplusExecutionContext();
        protected void ObjectCatchHandler(Exception e) => Console.Error.WriteLine(e);
        protected void ObjectFinallyHandler(SignalEventArgs args) { }
        protected void Trace(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int id, bool a, bool b) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) { }
        public void PopulateCustomAttributeList(bool value) { }
    }

    public class SocketInfo
    {
        public bool ResolveHostName;
        public SocketInfo(int id, SplusObject owner) { }
    }

    public static class InitialParametersClass { public static bool ResolveHostName; }

    public class CrestronString
    {
        public string Value = "";
        /// <summary>
        /// The encoding and maxLength are ignored, so Value can grow past its declared size. A
        /// SIMPL+ string is cut to its declared length instead.
        /// </summary>
        public CrestronString(CrestronStringEncoding encoding, int maxLength, SplusObject owner) { }
        public void UpdateValue(string value) => Value = value;
    }

    public class DigitalInput
    {
        public ushort Value { get; private set; }
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new();
        public DigitalInput(uint index, SplusObject owner) { }

        // Host side: set the level; the push handlers run on a rising edge only.
        public void SetValue(ushort level)
        {
            bool rising = Value == 0 && level != 0;
            Value = level;
            if (rising) InputChangeHandlerWrapper.RunAll(OnDigitalPush);
        }
    }

    public class AnalogInput
    {
        public ushort UshortValue { get; set; }
        public AnalogInput(uint index, SplusObject owner) { }
    }

    public class BufferInput : CrestronString
    {
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new();
        public BufferInput(uint index, int capacity, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, capacity, owner) { }

        // Host side: data that arrives from the device is appended to the buffer.
        public void Receive(string data)
        {
            Value += data;
            InputChangeHandlerWrapper.RunAll(OnSerialChange);
        }
    }

    public class StringOutput
    {
        public event Action<string> Updated;
        public StringOutput(uint index, SplusObject owner) { }
        public void UpdateValue(string value) => Updated?.Invoke(value);
    }
}
