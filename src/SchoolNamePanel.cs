/*
 * Validates the school name typed into nInputField. When it passes, it stores the name, advances
 * the guide counter, closes the panel and plays an introductory typing animation whose finish
 * starts a guide. On failure the panel stays open and shows a localized error in erroTxt.
 */
using SchoolMaster.Conf;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class SchoolNamePanel : FormControl
{
    public InputField nInputField;
    public Text erroTxt;
    public void InitUI()
    {

    }
    /// <summary>
    /// 确定按钮
    /// </summary>
    public void YesBtn()
    {
        string nName = nInputField.text;
        ConfManager conf = ConfManager.Instance;
        string strInfo = "";
        bool isok = true;
        // The checks do not stop at the first failure; each failing one overwrites strInfo, so the
        // last failing check decides the message.
        if (nName == "")
        {
            strInfo = LanguageTool.Get(conf.GetShowDesc("CreateError1"));
            isok = false;
        }
        // \p{Cs} matches UTF-16 surrogate code units, so any character outside the Basic
        // Multilingual Plane, most emoji among them, is rejected.
        if (Regex.IsMatch(nName, @"\p{Cs}"))   //检测表情
        {
            strInfo = LanguageTool.Get(conf.GetShowDesc("CreateError2"));
            isok = false;
        }
        // Length counts UTF-16 code units, so a five-character name fails.
        if (nName.Length > 4)
        {
            strInfo = LanguageTool.Get(conf.GetShowDesc("CreateError3"));
            isok = false;
        }
        string strbg;   //检测敏感词
        if (WordManager.Instance.CheckWord(nName, out strbg))
        {
            strInfo = String.Format(LanguageTool.Get(conf.GetShowDesc("CreateError4")), strbg);
            isok = false;
        }
        if (isok)
        {
            StageManager.Instance.School.Attr.Name.Update(nName);
            StageManager.Instance.School.Guide.Value++;
            Close();
            PanelAnima.nInstace.TypingAnima(string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("IntroductionDesc")),
               nName, DescribeTool.ValueAddUnit(ConfManager.Instance.GetConstInt("SchoolInitMoney")),
               DescribeTool.ValueAddUnit(ConfManager.Instance.GetConstInt("SubsidyMoney"))), () =>
               {
                   // Guide "1" starts two seconds later, without blocking the main thread.
                   DG.Tweening.DOVirtual.DelayedCall(2f, () => GuideControl.Instance.StartGuide("1", null));
               });
        }
        else
        {
            erroTxt.text = strInfo;
        }
    }
}
