/*
 * Drives a remote device over a text link from a Crestron control program. Rising edges on three
 * digital inputs each build one command line from the current analog input values and send it on
 * the TX string output, ending in CR LF. Text arriving on the RX buffer input is split off one
 * newline-terminated line at a time, and any line containing "Applying cue" has a slice copied to
 * the current-cue output. LogosSplusInitialize must run before any handler fires, because it
 * creates every input, output and TEMP_STR and attaches the handlers. The DEBUG input only adds
 * trace output of how much text is still buffered.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_PICTURALL_CUE_AND_STACK
{
    public class UserModuleClass_PICTURALL_CUE_AND_STACK : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        [SplusStructAttribute(-1, true, false)]
            public class SplusNVRAM : SplusStructureBase
            {
        
                public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
            }
        /// <summary>
        /// Wraps the platform event so that results come back as 1 or 0 integers instead of
        /// booleans.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
            /// <summary>
            /// Wraps the platform mutex in the same way, returning 1 or 0 from WaitForMutex.
            /// </summary>
            public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        
        
        
        
        
        
        /// <summary>
        /// Digital inputs, analog-or-serial inputs and string outputs are numbered in separate
        /// index spaces, so the RX buffer takes index 5 after the five analog inputs.
        /// </summary>
        private const uint CUE_START__DigitalInput__ = 0;
        private const uint STACK_GO__DigitalInput__ = 1;
        private const uint STACK_CUESTART__DigitalInput__ = 2;
        private const uint DEBUG__DigitalInput__ = 3;
        private const uint CUE__AnalogSerialInput__ = 0;
        private const uint STACK__AnalogSerialInput__ = 1;
        private const uint CUESTACK__AnalogSerialInput__ = 2;
        private const uint CUEMAJOR__AnalogSerialInput__ = 3;
        private const uint CUEMINOR__AnalogSerialInput__ = 4;
        private const uint PICTURALL_RX__DOLLAR____AnalogSerialInput__ = 5;
        private const uint CURRENT_CUE__DOLLAR____AnalogSerialOutput__ = 0;
        private const uint PICTURALL_TX__DOLLAR____AnalogSerialOutput__ = 1;
        private Crestron.Logos.SplusObjects.DigitalInput CUE_START;
        private Crestron.Logos.SplusObjects.DigitalInput STACK_GO;
        private Crestron.Logos.SplusObjects.DigitalInput STACK_CUESTART;
        private Crestron.Logos.SplusObjects.DigitalInput DEBUG;
        private Crestron.Logos.SplusObjects.AnalogInput CUE;
        private Crestron.Logos.SplusObjects.AnalogInput STACK;
        private Crestron.Logos.SplusObjects.AnalogInput CUESTACK;
        private Crestron.Logos.SplusObjects.AnalogInput CUEMAJOR;
        private Crestron.Logos.SplusObjects.AnalogInput CUEMINOR;
        private Crestron.Logos.SplusObjects.BufferInput PICTURALL_RX__DOLLAR__;
        private Crestron.Logos.SplusObjects.StringOutput CURRENT_CUE__DOLLAR__;
        private Crestron.Logos.SplusObjects.StringOutput PICTURALL_TX__DOLLAR__;
        /// <summary>
        /// Holds the single line most recently taken from the RX buffer; it is created with 256
        /// ASCII characters of capacity and is reused by every change event.
        /// </summary>
        CrestronString TEMP_STR;
        private SplusNVRAM _SplusNVRAM;
        /// <summary>
        /// Each handler follows the same frame: it starts the execution context from the event
        /// arguments, passes any exception to ObjectCatchHandler, always runs ObjectFinallyHandler,
        /// and returns this.
        /// </summary>
        object CUE_START_OnPush_0( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 166;
                // Reads CUE only when the push arrives; for example CUE = 12 sends "cue 12"
                // followed by CR LF.
                PICTURALL_TX__DOLLAR__  .UpdateValue ( "cue " + Functions.ItoA (  (int) ( CUE  .UshortValue )  ) + "\r\n" ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    object STACK_GO_OnPush_1( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 171;
            // The stack number follows "stack" with no space, so STACK = 2 sends "set stack2
            // control command=1" followed by CR LF.
            PICTURALL_TX__DOLLAR__  .UpdateValue ( "set stack" + Functions.ItoA (  (int) ( STACK  .UshortValue )  ) + " control command=1" + "\r\n" ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
object STACK_CUESTART_OnPush_2( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 176;
        // All four analog values are read at push time; STACK = 1, CUESTACK = 3, CUEMAJOR = 4 and
        // CUEMINOR = 0 send "set stack1 select cue_stack=3,major=4,minor=0" followed by CR LF.
        PICTURALL_TX__DOLLAR__  .UpdateValue ( "set stack" + Functions.ItoA (  (int) ( STACK  .UshortValue )  ) + " select cue_stack=" + Functions.ItoA (  (int) ( CUESTACK  .UshortValue )  ) + ",major=" + Functions.ItoA (  (int) ( CUEMAJOR  .UshortValue )  ) + ",minor=" + Functions.ItoA (  (int) ( CUEMINOR  .UshortValue )  ) + "\r\n" ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

object PICTURALL_RX__DOLLAR___OnChange_3( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort STARTINDEX = 0;
        
        ushort ENDINDEX = 0;
        
        
        __context__.SourceCodeLine = 189;
        // Keeps taking whole lines while a newline remains, so one change event can handle several
        // replies; a trailing partial line stays in the buffer until a later change brings its
        // newline.
        while ( Functions.TestForTrue  ( ( Functions.Find( "\n", PICTURALL_RX__DOLLAR__ ))  ) ) 
            { 
            __context__.SourceCodeLine = 191;
            if ( Functions.TestForTrue  ( ( Functions.Find( "\n", PICTURALL_RX__DOLLAR__ ))  ) ) 
                { 
                __context__.SourceCodeLine = 193;
                // Remove cuts the text up to and including the first newline out of the buffer and
                // returns it, so each pass shortens the buffer and the loop ends.
                TEMP_STR  .UpdateValue ( Functions.Remove ( "\n" , PICTURALL_RX__DOLLAR__ )  ) ; 
                __context__.SourceCodeLine = 194;
                if ( Functions.TestForTrue  ( ( Functions.Find( "Applying cue", TEMP_STR ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 196;
                    // Find gives a 1-based position; "Applying cue " is 13 characters long, so
                    // adding 13 to the position of "Applying" points at the first character after
                    // it.
                    STARTINDEX = (ushort) ( (Functions.Find( "Applying", TEMP_STR ) + 13) ) ; 
                    __context__.SourceCodeLine = 197;
                    // The result is a length, not an end position: with "Applying" at 1 the start
                    // is 14, and with "parameters" at 30 the length is 30 - 14 - 4 = 12, so
                    // characters 14 to 25 are kept and the 4 characters before "parameters" are
                    // dropped.
                    ENDINDEX = (ushort) ( (Functions.Find( "parameters", TEMP_STR ) - STARTINDEX - 4) ) ; 
                    __context__.SourceCodeLine = 198;
                    CURRENT_CUE__DOLLAR__  .UpdateValue ( Functions.Mid ( TEMP_STR ,  (int) ( STARTINDEX ) ,  (int) ( ENDINDEX ) )  ) ; 
                    } 
                
                } 
            
            __context__.SourceCodeLine = 201;
            // DEBUG is checked on every pass, so each line taken from the buffer is followed by
            // one trace of the remaining buffer length.
            if ( Functions.TestForTrue  ( ( DEBUG  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 203;
                Trace( "Input buffer contains {0:d} characters", (short)Functions.Length( PICTURALL_RX__DOLLAR__ )) ; 
                } 
            
            __context__.SourceCodeLine = 189;
            } 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}  public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        // Capacity and encoding are set only here, which is why TEMP_STR must not be used before
        // initialization.
        TEMP_STR  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 256, this );
        
        // Each input or output is created with its index and also registered in the matching list
        // under that same index.
        CUE_START = new Crestron.Logos.SplusObjects.DigitalInput( CUE_START__DigitalInput__, this );
        m_DigitalInputList.Add( CUE_START__DigitalInput__, CUE_START );
        
        STACK_GO = new Crestron.Logos.SplusObjects.DigitalInput( STACK_GO__DigitalInput__, this );
        m_DigitalInputList.Add( STACK_GO__DigitalInput__, STACK_GO );
        
        STACK_CUESTART = new Crestron.Logos.SplusObjects.DigitalInput( STACK_CUESTART__DigitalInput__, this );
        m_DigitalInputList.Add( STACK_CUESTART__DigitalInput__, STACK_CUESTART );
        
        DEBUG = new Crestron.Logos.SplusObjects.DigitalInput( DEBUG__DigitalInput__, this );
        m_DigitalInputList.Add( DEBUG__DigitalInput__, DEBUG );
        
        // The five analog inputs get no change handlers, so changing them sends nothing until one
        // of the push inputs fires.
        CUE = new Crestron.Logos.SplusObjects.AnalogInput( CUE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CUE__AnalogSerialInput__, CUE );
        
        STACK = new Crestron.Logos.SplusObjects.AnalogInput( STACK__AnalogSerialInput__, this );
        m_AnalogInputList.Add( STACK__AnalogSerialInput__, STACK );
        
        CUESTACK = new Crestron.Logos.SplusObjects.AnalogInput( CUESTACK__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CUESTACK__AnalogSerialInput__, CUESTACK );
        
        CUEMAJOR = new Crestron.Logos.SplusObjects.AnalogInput( CUEMAJOR__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CUEMAJOR__AnalogSerialInput__, CUEMAJOR );
        
        CUEMINOR = new Crestron.Logos.SplusObjects.AnalogInput( CUEMINOR__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CUEMINOR__AnalogSerialInput__, CUEMINOR );
        
        CURRENT_CUE__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( CURRENT_CUE__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( CURRENT_CUE__DOLLAR____AnalogSerialOutput__, CURRENT_CUE__DOLLAR__ );
        
        PICTURALL_TX__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( PICTURALL_TX__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( PICTURALL_TX__DOLLAR____AnalogSerialOutput__, PICTURALL_TX__DOLLAR__ );
        
        // The RX buffer holds up to 2000 characters of unprocessed reply text between change
        // events.
        PICTURALL_RX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( PICTURALL_RX__DOLLAR____AnalogSerialInput__, 2000, this );
        m_StringInputList.Add( PICTURALL_RX__DOLLAR____AnalogSerialInput__, PICTURALL_RX__DOLLAR__ );
        
        
        // The three push handlers fire only on a rising edge; releasing an input sends nothing.
        CUE_START.OnDigitalPush.Add( new InputChangeHandlerWrapper( CUE_START_OnPush_0, false ) );
        STACK_GO.OnDigitalPush.Add( new InputChangeHandlerWrapper( STACK_GO_OnPush_1, false ) );
        STACK_CUESTART.OnDigitalPush.Add( new InputChangeHandlerWrapper( STACK_CUESTART_OnPush_2, false ) );
        // Every serial change on the RX buffer runs the line-splitting loop in
        // PICTURALL_RX__DOLLAR___OnChange_3.
        PICTURALL_RX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( PICTURALL_RX__DOLLAR___OnChange_3, false ) );
        
        // The NVRAM structure has no members, so this registers an empty persistent area for the
        // module.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    /// <summary>
    /// Only passes the instance details to the base class; all signal setup waits for
    /// LogosSplusInitialize.
    /// </summary>
    public UserModuleClass_PICTURALL_CUE_AND_STACK ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    /// <summary>
    /// Returns 1 for a null reference and 0 otherwise, so the result can be used as an integer.
    /// </summary>
    public int IsNull ( object obj ){ return (obj == null) ? 1 : 0; }
    
    
}

}
