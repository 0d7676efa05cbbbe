/*
 * Plain data holder for an icon's id, unlock id, title and level, read and written through
 * properties that do no checks.
 */
using UnityEngine;

public class IconDto {

    private int id;
    private int unlock_id;
    private string title;    
    private int level;

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public int UnlockId
    {
        get
        {
            return unlock_id;
        }

        set
        {
            unlock_id = value;
        }
    }

    public string Title
    {
        get
        {
            return title;
        }

        set
        {
            title = value;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
        }
    }
}
