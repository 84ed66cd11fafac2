/*
 * Stores one what's-new entry with texts, five textures, five button ids with their texts and 20
 * common descriptions. As the last step of reading, it turns the begin and end strings into
 * DateTime values. DoesCurrentTimeDisplay checks the server time against that window, so it gives
 * meaningful results only after ReadData has run.
 */
using System;

public class UIDataWhatsNew : UIDataBase 
{
    public const int MAX_COMMON_TEXT_COUNT = 20;
    public string name;
    public bool isshow;
    public string BeginTime;
    public string EndTime;
    public string descTitle;
    public string Texture1;
    public string Texture2;
    public string Texture3;
    public string Texture4;
    public string Texture5;
    public string desc;
    public int button1;
    public int button2;
    public int button3;
    public int button4;
    public int button5;
    public string buttonText1;
    public string buttonText2;
    public string buttonText3;
    public string buttonText4;
    public string buttonText5;
    /// <summary>
    /// Allocated with MAX_COMMON_TEXT_COUNT slots when the object is created; ReadData fills every
    /// slot.
    /// </summary>
    public string[] commondesc = new string[MAX_COMMON_TEXT_COUNT];
    public DateTime BeginDateTime;
    public DateTime EndDateTime;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        // Any nonzero stored value makes isshow true.
        isshow = ReadInt() == 0 ? false : true;
        BeginTime = ReadString();
        EndTime = ReadString();
        descTitle = ReadStringByID();
        Texture1 = ReadString();
        Texture2 = ReadString();
        Texture3 = ReadString();
        Texture4 = ReadString();
        Texture5 = ReadString();
        desc = ReadStringByID();
        button1 = ReadInt();
        buttonText1 = ReadStringByID();
        button2 = ReadInt();
        buttonText2 = ReadStringByID();
        button3 = ReadInt();
        buttonText3 = ReadStringByID();
        button4 = ReadInt();
        buttonText4 = ReadStringByID();
        button5 = ReadInt();
        buttonText5 = ReadStringByID();

        for (int i = 0; i < MAX_COMMON_TEXT_COUNT; i++)
        {
            commondesc[i] = ReadStringByID();
        }

        // Must run after BeginTime and EndTime have been read.
        SetDateTime();

        return true;
    }


    /// <summary>
    /// True when server time lies inside the window with both ends included, since only a strictly
    /// earlier or strictly later time fails.
    /// </summary>
    public bool DoesCurrentTimeDisplay()
    {
        DateTime currentTime = UETimeUtil.GetServDateTime();

        if (CommonUtility.CompareDateTime(currentTime, BeginDateTime) < 0 || CommonUtility.CompareDateTime(currentTime, EndDateTime) > 0)
        {
            return false;
        }

        return true;
    }

    private void SetDateTime()
    {
        BeginDateTime = CommonUtility.ConverStringToDateTime(BeginTime,false);
        EndDateTime = CommonUtility.ConverStringToDateTime(EndTime,false);

        // An end that converts to DateTime.MinValue becomes DateTime.MaxValue, so the window has
        // no end; the begin value gets no such handling.
        if (EndDateTime == DateTime.MinValue)
        {
            EndDateTime = DateTime.MaxValue;
        }


    }


}
