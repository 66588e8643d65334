/*
 * Fills a panel with every research project that is running or paused, across all colleges the
 * school has opened. InitUI first hides every row under jxParent. It then walks the second
 * building-config table and skips entries whose key is not in the college manager's data. For each
 * qualifying project it reuses the next row or clones a new one, and writes the project's name,
 * supervisor, college, difficulty, progress and state into named Text children. Hiding rows first
 * keeps rows left over from an earlier, longer list out of view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine.EventSystems;

public class AllResearchXQPanel : FormControl
{
    /// <summary>
    /// Holds the row objects. Its first child is the template cloned when more rows are needed, so
    /// it must have at least one child before any project is listed.
    /// </summary>
    public Transform jxParent;
    public void InitUI()
    {
        // Counts the rows shown across all colleges and doubles as the index of the next row to
        // fill, so rows are filled in order whichever college they come from.
        int jxCount = 0;
        var jxPro = ConfManager.Instance.BuildItem2s[1];
        for (int i = 0; i < jxParent.childCount; i++)
        {
            jxParent.GetChild(i).gameObject.SetActive(false);
        }
        foreach (var item in jxPro)
        {
            // Membership is tested on the config key but the college is fetched by data.id, so the
            // two are expected to be equal.
            if (StageManager.Instance.School.CollegeMgr.Datas.ContainsKey(item.Key))
            {
                var data = item.Value;
                var pm = StageManager.Instance.School.CollegeMgr.GetData(data.id).ProjectMgr;
                foreach (var pro in pm.Datas)
                {
                    if (pro.Value.State == ProjectState.Going || pro.Value.State == ProjectState.Pause)
                    {
                        Transform jsOj = null;
                        if (jxCount < jxParent.childCount)
                        {
                            jsOj = jxParent.GetChild(jxCount);
                        }
                        else
                        {
                            // The clone is reparented and its scale is reset to 1 so it matches
                            // the existing rows.
                            jsOj = GameObject.Instantiate(jxParent.GetChild(0).gameObject).transform;
                            jsOj.SetParent(jxParent);
                            jsOj.localScale = new Vector3(1, 1, 1);
                        }
                        jsOj.gameObject.SetActive(true);
                        ProjectItem proDatas = ConfManager.Instance.ProjectItem1s[pro.Value.Ident];
                        Debug.Log(proDatas.name);
                        jsOj.Find("nameT").GetComponent<Text>().text = proDatas.name;
                        // A Master value with no matching teacher record shows the "none" text
                        // instead of a name.
                        if(pm.Colg.TeacherMgr.Npcs.GetData(pro.Value.Master)== null)
                        {
                            jsOj.Find("responsiT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("Person1Desc")) + LanguageTool.Get(ConfManager.Instance.GetShowDesc("NullDesc"));
                        }
                        else
                        {
                            jsOj.Find("responsiT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("Person1Desc")) + pm.Colg.TeacherMgr.Npcs.GetData(pro.Value.Master).Name;
                        }
                        jsOj.Find("collegeT").GetComponent<Text>().text = ConfManager.Instance.BuildItem1s[proDatas.college].name;
                        var levelPro = ConfManager.Instance.ProjectLevels[proDatas.level].name;
                        jsOj.Find("difficultyT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("DifficultyDesc")) + levelPro;
                        // The cast truncates the progress, so 47.9 is shown as 47%.
                        jsOj.Find("jdT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("progressDesc1")) + (int)pro.Value.Progress + "%";
                        if (pro.Value.State == ProjectState.Going)
                        {
                            jsOj.Find("typeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TypeDesc")) + LanguageTool.Get(ConfManager.Instance.GetShowDesc("ConductDesc"));
                        }else if (pro.Value.State == ProjectState.Pause)
                        {
                            jsOj.Find("typeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TypeDesc")) + LanguageTool.Get(ConfManager.Instance.GetShowDesc("SuspensionDesc"));
                        }
                        jxCount++;
                    }
                }
                // This runs once per matching college and overwrites the label with the running
                // total, so the last write holds the count over all colleges. If no college
                // matches, the label keeps its previous text.
                transform.Find("jxText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ConductDesc")) + ":" + jxCount;
            }
        }
    }
}
