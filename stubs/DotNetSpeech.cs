// Stand-in for the SAPI interop assembly (DotNetSpeech.dll): only the types
// PackingExamineGoodsForm names. The voice behind it is stubs/ole32.c.
using System.Runtime.InteropServices;

namespace DotNetSpeech
{
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0,
        SVSFlagsAsync = 1,
        SVSFPurgeBeforeSpeak = 2,
        SVSFIsFilename = 4,
        SVSFIsXML = 8,
        SVSFIsNotXML = 16,
    }

    // ISpeechVoice's IID; dual, so Speak is vtable slot 7 (after IUnknown and IDispatch).
    // Native: HRESULT Speak(this, BSTR Text, int Flags, int *StreamNumber); Mono passes strings to COM as BSTR.
    [ComImport, Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface SpVoice
    {
        int Speak(string Text, SpeechVoiceSpeakFlags Flags);
    }
}
