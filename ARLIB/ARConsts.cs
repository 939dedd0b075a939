/*
 * Holds device constants: Commands gives 16-bit command codes, and SdCand and Daqstatus rename
 * ARCONN.ARStatusCode values so that status results can be compared against typed names.
 */
namespace ARLIB
{
    public static class ARConsts
    {
        public enum Commands : ushort
        {
            GET_DEVICE_STATUS   = 0xA001,
            GET_DEVICE_INFO     = 0xA012
        }

        // The value AR_SdCard_CardDetection returns when a card is there.
        public enum SdCand
        {
            SDC_SUPPORTED       = ARCONN.ARStatusCode.SdCardDetected
        }

        // The values AR_Device_GetDaqStatus returns.
        public enum Daqstatus
        {
            /// <summary>
            /// Each member takes its number from ARCONN.ARStatusCode, so these values change
            /// whenever those codes do.
            /// </summary>
            DAQSTATUS_IDLE          = ARCONN.ARStatusCode.DAQ_Idle,
            DAQSTATUS_DAQ_BUTTON    = ARCONN.ARStatusCode.DAQ_PushBtn,
            DAQSTATUS_DAQ_SCHEDULE  = ARCONN.ARStatusCode.DAQ_Schedule,
            DAQSTATUS_DAQ_THRESHOLD = ARCONN.ARStatusCode.DAQ_Thresshold,
            DAQSTATUS_DAQ_REMOTE    = ARCONN.ARStatusCode.DAQ_Remote,
            DAQSTATUS_DAQ_DI        = ARCONN.ARStatusCode.DAQ_DI,
            DAQSTATUS_DAQ_MB        = ARCONN.ARStatusCode.DAQ_Modbus,
            DAQSTATUS_SAVING        = ARCONN.ARStatusCode.DAQ_SavingData
        }
    }
}
