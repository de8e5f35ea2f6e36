/*
 * Stores arrays and vectors in Unity's PlayerPrefs by flattening each one into a single string per
 * key and splitting that string again on read. Numbers and bools are joined with '|', and strings
 * with '\n' or a character the caller picks. A Vector3 goes through the float-array pair as three
 * elements. Each setter returns false for an empty array or when PlayerPrefs.SetString throws.
 * Each getter returns an empty array, or one filled with a default, when the key is absent. A key
 * must be read with the getter matching the setter that wrote it, since the separator and parse
 * method differ per type.
 */
using UnityEngine;
using System.Text;
public static class PlayerPrefsX
{

    public static bool SetVector3(string key, Vector3 vector)
    {
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);
        // A missing key yields an empty float array, so this returns Vector3.zero instead of
        // indexing out of range; any elements past the third are ignored.
        if (floatArray.Length < 3) return Vector3.zero;
        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array is refused, so a key written here never holds an empty string.
        if (boolArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();

        // Every element but the last gets a trailing '|', and the last is appended alone, so
        // {true, false} becomes "True|False" with no separator at the end.
        for (int index = 0; index < boolArray.Length - 1; index++)
        {
            stringBuilder.Append(boolArray[index]).Append("|");
        }

        stringBuilder.Append(boolArray[boolArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // "|"[0] is the char '|'. Convert.ToBoolean accepts "True" or "False" in any case, and
            // any other piece throws FormatException.
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] boolArray = new bool[stringArray.Length];

            for (int index = 0; index < stringArray.Length; index++)
            {
                boolArray[index] = System.Convert.ToBoolean(stringArray[index]);
            }

            return boolArray;
        }

        return new bool[0];
    }

    /// <summary>
    /// The defaults are used only when the key is absent; a present key returns whatever was
    /// stored, whose length may differ from defaultSize. For example, defaultValue true with
    /// defaultSize 3 gives {true, true, true}.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }
        else
        {
            bool[] boolArray = new bool[defaultSize];
            for (int index = 0; index < defaultSize; index++)
            {
                boolArray[index] = defaultValue;
            }

            return boolArray;
        }
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();

        for (int index = 0; index < intArray.Length - 1; index++)
        {
            // SetIntArray("k", 3, 5, 7) stores "3|5|7", which GetIntArray splits back into {3, 5,
            // 7}.
            stringBuilder.Append(intArray[index]).Append("|");
        }

        stringBuilder.Append(intArray[intArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] intArray = new int[stringArray.Length];

            for (int index = 0; index < stringArray.Length; index++)
            {
                // Each piece must parse as a 32-bit integer, otherwise Convert.ToInt32 throws.
                intArray[index] = System.Convert.ToInt32(stringArray[index]);
            }

            return intArray;
        }

        return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        else
        {
            int[] intArray = new int[defaultSize];
            for (int index = 0; index < defaultSize; index++)
            {
                intArray[index] = defaultValue;
            }

            return intArray;
        }
    }

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();

        for (int index = 0; index < floatArray.Length - 1; index++)
        {
            // Floats are written with StringBuilder.Append and read back with Convert.ToSingle,
            // and both use the current culture's number format.
            stringBuilder.Append(floatArray[index]).Append("|");
        }

        stringBuilder.Append(floatArray[floatArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            float[] floatArray = new float[stringArray.Length];

            for (int index = 0; index < stringArray.Length; index++)
            {
                floatArray[index] = System.Convert.ToSingle(stringArray[index]);
            }

            return floatArray;
        }

        return new float[0];
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }
        else
        {
            float[] floatArray = new float[defaultSize];
            for (int index = 0; index < defaultSize; index++)
            {
                floatArray[index] = defaultValue;
            }

            return floatArray;
        }
    }

    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0) return false;

        try
        {
            // A string that itself contains the separator comes back split into more elements:
            // joining {"a|b", "c"} with '|' stores "a|b|c", which reads back as three items.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Uses '\n', the same separator the single-argument GetStringArray splits on.
        if (!SetStringArray(key, '\n', stringArray))
            return false;

        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }

        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split('\n');
        }

        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        else
        {
            string[] stringArray = new string[defaultSize];
            for (int index = 0; index < defaultSize; index++)
            {
                stringArray[index] = defaultValue;
            }

            return stringArray;
        }
    }

    /// <summary>
    /// Passes '\n' so this pairs with the SetStringArray overload that takes no separator.
    /// </summary>
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
}
