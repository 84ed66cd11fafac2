/*
 * Data records for scene controllers and scene objects, with binary load and save in matching
 * field order. UEScnCtrlTime holds six integer time fields. UEScnCtrl holds a controller's
 * settings plus an activation time and a stop time, written as int32 values, a fixed 128-byte name
 * and the two nested time records. UEScnData is the abstract base carrying type, id, name and a
 * flag bit set, with virtual Load, Save and CloneData for subclasses. The remaining classes hold
 * version constants and Bezier point and sample values.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

namespace BelraVex
{
    public class UEScnCtrlTime
    {
        public int Minutes;
        /// <summary>
        /// -1 marks a field as unset; Minutes alone starts at 0 and clears to 0.
        /// </summary>
        public int Year = -1;
        public int Month = -1;
        public int Week = -1;
        public int Day = -1;
        public int Hours = -1;
        public UEScnCtrlTime()
        {
        }

        /// <summary>
        /// Copies all six fields from data, which must not be null.
        /// </summary>
        public void CloneData(UEScnCtrlTime data)
        {
            Year = data.Year;
            Month = data.Month;
            Week = data.Week;
            Day = data.Day;
            Hours = data.Hours;
            Minutes = data.Minutes;
        }

        /// <summary>
        /// Reads six int32 values in the same order Save writes them; the layout does not depend on
        /// version.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            Year = fs.Reader.ReadInt32();
            Month = fs.Reader.ReadInt32();
            Week = fs.Reader.ReadInt32();
            Day = fs.Reader.ReadInt32();
            Hours = fs.Reader.ReadInt32();
            Minutes = fs.Reader.ReadInt32();

            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            fs.Writer.Write(Year);
            fs.Writer.Write(Month);
            fs.Writer.Write(Week);
            fs.Writer.Write(Day);
            fs.Writer.Write(Hours);
            fs.Writer.Write(Minutes);

            return true;
        }

        public void Clear()
        {
            Year = -1;
            Month = -1;
            Week = -1;
            Day = -1;
            Hours = -1;
            Minutes = 0;
        }
    }

    [UEDisplayName("控制器属性")]
    public class UEScnCtrl
    {
        /// <summary>
        /// Resets both time records so every field except Minutes starts at -1.
        /// </summary>
        public UEScnCtrl()
        {
            ActiveTime.Clear();
            CStopTime.Clear();
        }

        public int Key = 0;
        public int ControllerID = 0;
        public string Name;
        public int Actived = 1;
        public int WaitTime = 0;
        public int StopTime = 0;
        public bool ActiveTimeInvalid = false;
        public bool StopTimeInvalid = false;
        public UEScnCtrlTime ActiveTime = new UEScnCtrlTime();
        public UEScnCtrlTime CStopTime = new UEScnCtrlTime();
        public int ActiveTimeRange = 0;
        public int RepeatActived = 0;

        /// <summary>
        /// Copies everything except Key. The time records are copied field by field, so the two
        /// controllers share no objects.
        /// </summary>
        public void CloneData(UEScnCtrl data)
        {
            ControllerID = data.ControllerID;
            Name = data.Name;
            Actived = data.Actived;
            WaitTime = data.WaitTime;
            StopTime = data.StopTime;
            ActiveTimeInvalid = data.ActiveTimeInvalid;
            StopTimeInvalid = data.StopTimeInvalid;
            ActiveTime.CloneData(data.ActiveTime);
            CStopTime.CloneData(data.CStopTime);
            ActiveTimeRange = data.ActiveTimeRange;
            RepeatActived = data.RepeatActived;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            // Field order must stay in step with Save, since the stream carries no tags.
            Key = fs.Reader.ReadInt32();
            ControllerID = fs.Reader.ReadInt32();
            // The name is a fixed 128-byte field and the flags are 32-bit ints stored inverted,
            // matching what Save writes.
            Name = System.Text.Encoding.UTF8.GetString(fs.Reader.ReadBytes(128)).TrimEnd('\0');
            Actived = fs.Reader.ReadInt32();
            WaitTime = fs.Reader.ReadInt32();
            StopTime = fs.Reader.ReadInt32();
            ActiveTimeInvalid = fs.Reader.ReadInt32() == 0;
            StopTimeInvalid = fs.Reader.ReadInt32() == 0;
            ActiveTime.Load(fs, version);
            CStopTime.Load(fs, version);

            ActiveTimeRange = fs.Reader.ReadInt32();
            RepeatActived = fs.Reader.ReadInt32();

            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            fs.Writer.Write(Key);
            fs.Writer.Write(ControllerID);
            // The name is encoded as UTF-8 and copied into a zero-filled 128-byte buffer. A
            // shorter name is padded with zeros, a longer one is cut at 128 bytes, and an empty
            // name writes 128 zeros.
            byte[] nameBytes = new Byte[128];
            if (!String.IsNullOrEmpty(Name))
            {
                byte[] encoded = System.Text.Encoding.UTF8.GetBytes(Name);
                Array.Copy(encoded, nameBytes, Math.Min(encoded.Length, nameBytes.Length));
            }
            fs.Writer.Write(nameBytes);
            fs.Writer.Write(Actived);
            fs.Writer.Write(WaitTime);
            fs.Writer.Write(StopTime);
            // Worked example: ActiveTimeInvalid false is written as 1, and Load turns 1 back into
            // false because it tests for 0.
            fs.Writer.Write(Convert.ToInt32(!ActiveTimeInvalid));
            fs.Writer.Write(Convert.ToInt32(!StopTimeInvalid));
            ActiveTime.Save(fs);
            CStopTime.Save(fs);

            fs.Writer.Write(ActiveTimeRange);
            fs.Writer.Write(RepeatActived);

            return true;
        }

        public void Clear()
        {
            Key = 0;
            ControllerID = 0;
            // Clear restores the same values that the field initialisers and the constructor give,
            // including Actived 1.
            Name = String.Empty;
            Actived = 1;
            WaitTime = 0;
            StopTime = 0;
            ActiveTimeInvalid = false;
            StopTimeInvalid = false;
            ActiveTimeRange = 0;
            RepeatActived = 0;
            ActiveTime.Clear();
            CStopTime.Clear();
        }
    }


    public class UEScnDataVersion
    {
        public const uint BEZIER_DATA_VERSION = 4;
        public const uint REGION_DATA_VERSION = 8;
        public const uint MULTI_DATA_VERSION = 3;
        public const uint DYNAMIC_DATA_VERSION = 2;
        public const uint HEIGHTMAP_DATA_VERSION = 1;
        public const uint COLLIDE_DATA_VERSION = 1;
        public const uint ROUTING_DATA_VERSION = 1;
    }

    public abstract class UEScnData
    {
        public UEScnData(ScnDataType dt)
        {
            DatType = dt;
        }

        public ScnDataType DatType { get; private set; }
        public uint ID { get; set; }
        public String Name { get; set; }
        public uint DatSet { get; set; }

        public bool IsDataSet(uint set)
        {
            // Tests bit number set of DatSet: set 3 uses mask 8, so DatSet 10 (binary 1010) gives
            // true, and set 2 gives false. C# keeps only the low five bits of the shift count, so
            // set 32 tests bit 0.
            return ((DatSet & (1 << (Int32)set)) > 0);
        }

        public virtual void UnLoad()
        {
        }

        /// <summary>
        /// ID and DatType are not copied; a subclass override can add its own fields.
        /// </summary>
        public virtual void CloneData(UEScnData data)
        {
            Name = data.Name;
            DatSet = data.DatSet;
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            // The order ID, name, DatSet matches Save, and the name goes through EditSLBinary on
            // both sides.
            ID = fs.Reader.ReadUInt32();
            Name = EditSLBinary.LoadString(fs);
            DatSet = fs.Reader.ReadUInt32();

            return true;
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            fs.Writer.Write(ID);
            EditSLBinary.SaveString(fs, Name);
            fs.Writer.Write(DatSet);
            return true;
        }
    }

    public class UEBezierSample
    {
        public UEBezierSample()
        {
        }

        public Vector3 Pos { get; set; }
        public float Speed { get; set; }
        public float Time { get; set; }
    }

    public class UEBezierPoint
    {
        public UEBezierPoint()
        {
            // New points default to speed 3 and no special move.
            Speed = 3.0f;
            MoveActFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
        }

        public Vector3 Pos { get; set; }
        public Vector3 Dir { get; set; }
        public float Speed { get; set; }
        public SPECIAL_MOVE MoveActFlag { get; set; }

        public void CloneData(UEBezierPoint point)
        {
            Pos = point.Pos;
            Dir = point.Dir;
            Speed = point.Speed;
            MoveActFlag = point.MoveActFlag;
        }
    };
}
