/*
 * Serializable holder for a single integer high score value.
 */
using System;

[Serializable]
public class GoogleSavedData
{
    public int highScore;

    public GoogleSavedData()
    {
        
    }
}
