/*
 * Drives a freshly initialized Picturall module through the stub signals and checks what it sends
 * and what it reports. xUnit builds a new instance for each test, so every test gets its own
 * module and empty lists fed by the module's two string outputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Crestron.Logos.SplusObjects;
using UserModule_PICTURALL_CUE_AND_STACK;
using Xunit;

public class ModuleTests
{
    readonly UserModuleClass_PICTURALL_CUE_AND_STACK module = new("Picturall", "1", CrestronStringEncoding.eEncodingASCII);
    readonly List<string> currentCue = new(), sent = new();

    public ModuleTests()
    {
        module.LogosSplusInitialize();
        module.m_StringOutputList[0].Updated += currentCue.Add;
        module.m_StringOutputList[1].Updated += sent.Add;
    }

    /// <summary>
    /// The analog inputs are CUE, STACK, CUESTACK, CUEMAJOR and CUEMINOR, in that order. The third
    /// row sets STACK 2, CUESTACK 1 and CUEMAJOR 3, then pushes input 2, and expects exactly the
    /// select command.
    /// </summary>
    [Theory]
    [InlineData(0u, new ushort[] { 5, 0, 0, 0, 0 }, "cue 5\r\n")]
    [InlineData(1u, new ushort[] { 0, 2, 0, 0, 0 }, "set stack2 control command=1\r\n")]
    [InlineData(2u, new ushort[] { 0, 2, 1, 3, 0 }, "set stack2 select cue_stack=1,major=3,minor=0\r\n")]
    public void PushSendsCommand(uint push, ushort[] analogs, string command)
    {
        for (uint i = 0; i < analogs.Length; i++) module.m_AnalogInputList[i].UshortValue = analogs[i];
        module.m_DigitalInputList[push].SetValue(1);
        Assert.Equal(new[] { command }, sent);
    }

    [Fact]
    public void ApplyingCueLineReportsCurrentCue()
    {
        module.m_StringInputList[5].Receive("OK\r\nApplying cue 2.0 (5 parameters)\r\n");
        Assert.Equal(new[] { "2.0" }, currentCue);
        module.m_StringInputList[5].Receive("OK\r\nStack 2 running\r\n");
        Assert.Equal(new[] { "2.0" }, currentCue);
        // The reply is cut before its CRLF and runs under a 5 s limit, so the test fails rather
        // than hangs. Once the rest of the reply arrives, 3.1 is expected.
        Assert.True(Task.Run(() => module.m_StringInputList[5].Receive("OK\r\nApplying cue 3.1")).Wait(5000));
        module.m_StringInputList[5].Receive(" (5 parameters)\r\n");
        Assert.Equal(new[] { "2.0", "3.1" }, currentCue);
    }

    [Fact]
    public void DebugTracesWhatIsLeftInTheBuffer()
    {
        var trace = new StringWriter();
        Console.SetOut(trace);
        module.m_DigitalInputList[3].SetValue(1);
        module.m_StringInputList[5].Receive("OK\r\nApplying cue 2.0 (5 parameters)\r\n");
        // The 37 received characters first lose OK and its CRLF, which leaves 33, then the cue
        // line, which leaves 0. CRLF is turned into LF here, so the platform's newline doesn't
        // matter.
        Assert.Equal("Input buffer contains 33 characters\nInput buffer contains 0 characters\n", trace.ToString().Replace("\r\n", "\n"));
    }
}
