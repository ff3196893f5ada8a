using System;
using UnityEngine;

[Serializable]
public class ArticleDailyTip
{
    [SerializeField] int id;

    /**
     * Metodi get/set
     */
    public int Id { get => id; set => id = value; }

    public ArticleDailyTip(int id)
    {
        this.id = id;
    }

    ///<summary>
    ///Ritorna il titolo della ArticleDailyTip
    ///</summary>
    public string Title
    {
        // Every warning shares one fixed title. A tip uses one template key with "tipID" replaced
        // by the id, so id 3 fills in "3".
        get
        {
            // Warning
            if (IsWarning)
            {
                return TextService.Warning();
            }
            // Tips
            return TextService.ReplacePlaceholders(Localization.LocalizationManager.Instance.GetTextByKey("articleDailyTipTitle"), "tipID", id.ToString());
        }
    }

    ///<summary>
    ///Ritorna la descrizione della ArticleDailyTip
    ///</summary>
    public string Description
    {
        // The description key is per id even for warnings, so id -2 reads "articleDailyTipDesc-2".
        get { return Localization.LocalizationManager.Instance.GetTextByKey("articleDailyTipDesc" + Id); }
    }

    /// <summary>
    /// Controlla se la Article è di tipo AVVISO (importante)
    /// </summary>
    /// <value>Booleano</value>
    public bool IsWarning
    {
        // A negative id marks a warning. Zero and positive ids are ordinary tips.
        get { return id < 0; }
    }

    public override string ToString()
    {
        return string.Format("[ArticleDailyTip: Id={0}]", id);
    }
}
