// Does the SIMPL program's part: creates the module, starts it, and wires its signals to the console.
using System;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_PICTURALL_CUE_AND_STACK;

var module = new UserModuleClass_PICTURALL_CUE_AND_STACK("Picturall", "1", CrestronStringEncoding.eEncodingASCII);
module.LogosSplusInitialize();

// Keys are the names typed at the console. The buffer input is string input 5, and the two string
// outputs are indices 0 and 1.
var signals = new Dictionary<string, object>
{
    ["CUE_START"] = module.m_DigitalInputList[0],
    ["STACK_GO"] = module.m_DigitalInputList[1],
    ["STACK_CUESTART"] = module.m_DigitalInputList[2],
    ["DEBUG"] = module.m_DigitalInputList[3],
    ["CUE"] = module.m_AnalogInputList[0],
    ["STACK"] = module.m_AnalogInputList[1],
    ["CUESTACK"] = module.m_AnalogInputList[2],
    ["CUEMAJOR"] = module.m_AnalogInputList[3],
    ["CUEMINOR"] = module.m_AnalogInputList[4],
    ["PICTURALL_RX$"] = module.m_StringInputList[5],
    ["CURRENT_CUE$"] = module.m_StringOutputList[0],
    ["PICTURALL_TX$"] = module.m_StringOutputList[1],
};
// CR and LF are escaped so that each output update prints on one line: cue 5 followed by CRLF
// shows as cue 5\r\n.
foreach (var (name, signal) in signals)
    if (signal is StringOutput output)
        output.Updated += value => Console.WriteLine($"{name}: {value.Replace("\r", "\\r").Replace("\n", "\\n")}");

// NAME pulses a digital input, NAME=N sets an input, PICTURALL_RX$=text hands a line from the Picturall.
string line;
while ((line = Console.ReadLine()) != null)
{
    int equals = line.IndexOf('=');
    // The line is split at the first '=' only, so PICTURALL_RX$=a=b hands a=b to the buffer. A
    // bare name leaves text null.
    string name = equals < 0 ? line : line.Substring(0, equals), text = equals < 0 ? null : line.Substring(equals + 1);
    signals.TryGetValue(name, out object signal);
    bool isNumber = ushort.TryParse(text, out ushort value);
    // ReadLine drops the line ending, so CRLF is put back, the same ending the replies in the
    // tests use.
    if (signal is BufferInput rx && text != null) rx.Receive(text + "\r\n");
    else if (signal is DigitalInput pulsed && text == null) { pulsed.SetValue(1); pulsed.SetValue(0); }
    else if (signal is DigitalInput digital && isNumber) digital.SetValue(value);
    else if (signal is AnalogInput analog && isNumber) analog.UshortValue = value;
    else Console.WriteLine($"Can't apply: {line}");
}
