/*
 * Lazily created singleton that tracks open forms in a set; FormControl adds itself on Open and
 * removes itself on Close, and CheckOpen reports whether any form is still registered.
 */
using System.Collections.Generic;

public class FormManager
{
    private static FormManager _instance;

    private HashSet<FormControl> _show_set;

    public static FormManager Instance
    {
        get
        {
            if(null == _instance)
            {
                _instance = new FormManager();
            }

            return _instance;
        }
    }

    public FormManager()
    {
        this._show_set = new HashSet<FormControl>();
    }

    public void Init()
    {
        this._show_set.Clear();
    }

    public bool CheckOpen()
    {
        return (this._show_set.Count > 0);
    }

    /// <summary>
    /// Set semantics: opening the same form twice still needs only one close to remove it.
    /// </summary>
    public void FormOpen(FormControl control)
    {
        this._show_set.Add(control);
    }

    public void FormClose(FormControl control)
    {
        this._show_set.Remove(control);
    }
}
