/*
 * Serializable article that stores only an integer id; its title and description are looked up
 * from localization on every read.
 */
using Localization;
using System;
using UnityEngine;

[Serializable]
public class Article
{

    [SerializeField] int id;

    /**
     * Metodi get/set
     */
    public int Id { get => id; set => id = value; }

    public Article(int id)
    {
        this.id = id;
    }

    public string Title
    {
        // The key is the prefix plus the id, so id 7 reads "articleTitle7".
        get { return LocalizationManager.Instance.GetTextByKey("articleTitle" + id); }
    }

    public string Description
    {
        get { return LocalizationManager.Instance.GetTextByKey("articleDesc" + id); }
    }

    public override string ToString()
    {
        return string.Format("[Article: Id={0}]", id);
    }
}
