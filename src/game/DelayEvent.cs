/*
 * A delayed event record: an id, a line, a wait, an hour, a ride character, one string argument
 * and an optional int array. It writes these to and reads them from a stream in one fixed order.
 * Deserialize must read the fields in exactly the order Serialize writes them, because the stream
 * carries no field tags.
 */
#define DEG
using java.lang;
using java.io;
using kairo.unity.util;

namespace game
{
    public class DelayEvent
    {
        public int delayId_;
        public int line_;
        public int wait_;
        public int hour_;
        public int rideChara_;
        public string args_;
        /// <summary>
        /// Stays null after the parameterless constructor. After Deserialize it is always a
        /// non-null array, possibly of length zero.
        /// </summary>
        public int[] argi_;

        /// <summary>
        /// The -1 values for id, hour and ride character mark them as unset.
        /// </summary>
        public DelayEvent()
        {
            delayId_ = -1;
            line_ = 0;
            wait_ = 0;
            hour_ = -1;
            rideChara_ = -1;
            args_ = string.Empty;
        }

        public DelayEvent(int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
        {
            this.delayId_ = delayId;
            this.line_ = line;
            this.wait_ = wait;
            this.hour_ = hour;
            this.rideChara_ = rideChara;
            this.args_ = args;
            // The caller's array is copied, so changing it later does not change this event.
            this.argi_ = null;
            if (argi != null) {
                this.argi_ = new int[argi.Length];
                JSystem.Arraycopy(argi, 0, this.argi_, 0, this.argi_.Length);
            }
        }

        public void Serialize(OutputStream os)
        {
            StreamUtil.WriteInt(os, delayId_);
            StreamUtil.WriteInt(os, line_);
            StreamUtil.WriteInt(os, wait_);
            StreamUtil.WriteInt(os, hour_);
            StreamUtil.WriteInt(os, rideChara_);
            // A null args_ is written as an empty string, so it reads back as empty rather than
            // null.
            StreamUtil.WriteString(os, args_ == null ? string.Empty : args_);
            // A null argi_ is written as a zero count. On read it becomes a zero-length array, so
            // null does not survive a save and load.
            if (argi_ == null) {
                StreamUtil.WriteInt(os, 0);
            } else {
                StreamUtil.WriteInt(os, argi_.Length);
                for (int i = 0; i < argi_.Length; i++) {
                    StreamUtil.WriteInt(os, argi_[i]);
                }
            }
        }

        public void Deserialize(InputStream stream)
        {
            delayId_ = StreamUtil.ReadInt(stream);
            line_ = StreamUtil.ReadInt(stream);
            wait_ = StreamUtil.ReadInt(stream);
            hour_ = StreamUtil.ReadInt(stream);
            rideChara_ = StreamUtil.ReadInt(stream);
            args_ = StreamUtil.ReadString(stream);
            // The length prefix written by Serialize sizes the array before its elements are read.
            argi_ = new int[StreamUtil.ReadInt(stream)];
            for (int i = 0; i < argi_.Length; i++) {
                argi_[i] = StreamUtil.ReadInt(stream);
            }
        }
    }
}
