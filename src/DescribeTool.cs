/*
 * Static text helpers. They localize show-description keys, fill info templates with up to five
 * localized arguments, and shorten large numbers with the 万 and 亿 units.
 */
using UnityEngine;
using System.Collections.Generic;
using SchoolMaster.Conf;

public class DescribeTool 
{
    //---------------------show---------------------
    public static string GetShowDesc ( string key )
    {
        ConfManager confMgr = ConfManager.Instance;
        string info = confMgr.GetShowDesc(key);
        return LanguageTool.Get(info);
    }

    //---------------------info---------------------
    public static string GetInfoDesc(string info, List<string> args)
    {
        // Unused arguments stay empty, so placeholders past the supplied count render blank and
        // arguments beyond the fifth are ignored.
        string arg1 = "";
        string arg2 = "";
        string arg3 = "";
        string arg4 = "";
        string arg5 = "";

        if (args.Count >= 1)
        {
            arg1 = LanguageTool.Get(args[0]);
        }
        if (args.Count >= 2)
        {
            arg2 = LanguageTool.Get(args[1]);
        }
        if (args.Count >= 3)
        {
            arg3 = LanguageTool.Get(args[2]);
        }
        if (args.Count >= 4)
        {
            arg4 = LanguageTool.Get(args[3]);
        }
        if (args.Count >= 5)
        {
            arg5 = LanguageTool.Get(args[4]);
        }

        return string.Format(LanguageTool.Get(info), arg1, arg2, arg3, arg4, arg5);
    }

    public static string ValueAddUnit ( long value )
    {
        // Negative values format their magnitude with a leading minus sign.
        if ( value < 0 )
        {
            return "-" + ValueAddUnit(-value);
        }
        if ( value < 10000 )//<10000
        {
            return value.ToString();
        }
        else if ( value < 10000 * 10000 )//>=10000 &&<10000万
        {
            // Two decimal digits are kept by truncation: 12345 gives temp 1 and temp2 23, so
            // "1.23万". 12000 gives temp2 20, so "1.2万". 10500 gives temp2 5, so "1.05万".
            int temp = (int)(value / 10000);
            int temp2 = (int)((value % 10000) / 100);
            if ( temp2 == 0 )
            {
                return temp + "万";
            }
            if ( temp2 % 10 == 0 )
            {
                return temp + "." + temp2 / 10 + "万";
            }
            if ( temp2 >= 10 )
            {
                return temp + "." + (temp2) + "万";
            }
            return temp + ".0" + (temp2) + "万";
        }
        else//>=10000万
        {
            // Here temp2 holds hundredths of 亿 (units of 1,000,000); for example, 123,000,000
            // gives temp 1 and temp2 23, so "1.23亿".
            int temp = (int)(value / (10000 * 10000));
            int temp2 = (int)((value % (10000 * 10000)) / (100 * 10000));
            if ( temp2 == 0 )
            {
                return temp + "亿";
            }
            else if ( temp2 % 10 == 0 )
            {
                return temp + "." + temp2 + "亿";
            }
            else if ( temp2 >= 10 )
            {
                return temp + "." + (temp2) + "亿";
            }

            return temp + ".0" + (temp2) + "亿";
        }
    }
}
