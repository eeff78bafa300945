/*
 * Keeps game data as string values in one static Boo Hash and writes it to, or reads it from, a
 * file named "save". The setData overloads turn ints, strings, bools and their 1D and 2D arrays
 * into comma-separated strings, and the getData methods parse them back. Both touch only memory,
 * so load must run before saved values are read and save must run after they change. save joins
 * entries as "key:value|", writes each UTF-8 byte as a decimal number followed by a space and
 * rewrites that text through the getRStrs table; load undoes those steps in reverse.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Text.RegularExpressions;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class DataSave : MonoBehaviour
{
    /// <summary>
    /// Becomes true as soon as the file is read, even if it is empty; it becomes false after a
    /// failed read or after deleteSaveData.
    /// </summary>
    private static bool _loadFlag;                                  // 保存データのロード状態フラグ
    private static Hash _hash = new Hash();                         // データ保存用ハッシュ

    /**
     * セーブデータの文字列を置換するための対応表（置換前:置換後）
     */
    public static string[] getRStrs()
    {
        // Splitting on ',' leaves an empty last element after the trailing comma, and save and
        // load both stop before it. Pair order matters, because later pairs rewrite text that
        // earlier pairs produced.
        return (" 44 :@"+","+"@48@:#"+","+"@44@:$"+","+"#48#:ぬ"+","+"0:あ"+","+"1:a"+","+"2:か"+","+"3:b"+","+"4:さ"+","+"5:c"+","+"6:た"+","+"7:d"+","+"8:な"+","+"9:e"+","+" :の"+",").Split(","[0]);
    }

    /**
     * セーブデータの初期化
     */
    public static void init()
    {
        _hash = new Hash();
        // Writes the file at once, so an existing save is replaced by one that holds only the
        // identifier.
        save();
    }

    /**
     * データのロード
     * @ return : 読み込みの成功失敗
     */
    public static bool load()
    { 
        Hash hash = new Hash();     // ロードした値を代入する一時的なハッシュ
        String saveTxt = "";        // セーブデータ取得用
        try
        {
            // 作業フォルダの「save」ファイルからセーブデータを読み込む
            FileStream fileStream = new FileStream("save", FileMode.Open, FileAccess.Read);
            StreamReader streamReader = new StreamReader(fileStream);

            // 最終行までロードしてtxtに代入する
            while (!streamReader.EndOfStream) saveTxt += streamReader.ReadLine();

            // ロード終了
            streamReader.Close();
            fileStream.Close();

            // Set before the content is checked, so an empty file leaves this true while load
            // still returns false.
            _loadFlag = true;
        }
        catch (Exception)
        {
            // A missing or unreadable file ends up here; _hash keeps its current contents and load
            // returns false.
            saveTxt = string.Empty;
            _loadFlag = false;
        }

        if (saveTxt != string.Empty)
        {
            string[] rs = getRStrs();
            int i = rs.Length - 2;                  // 数値を置換する際にかぶってしまうので、逆順で置換を戻す

            for(; i >= 0; i--)
            {
                string[] recoverys = rs[i].Split(":"[0]);
                // Each pair is applied backwards, turning its right-hand text back into its
                // left-hand text.
                saveTxt = saveTxt.Replace(recoverys[1], recoverys[0]);
            }

            // 文字部分を削除
            saveTxt = Regex.Replace(saveTxt, "[^0-9 ]", string.Empty);
            // 解析***
            string[] saveTxtSplit = saveTxt.Split(" "[0]);              // 「 」でデータを分ける
             
            // 変換用データ格納配列を定義
            byte[] saveTxtBytes = new byte[saveTxtSplit.Length];
            // The split ends with an empty token from the space that save writes after every
            // number, and this loop bound skips it. That slot stays 0 and lands after the final
            // '|', where the parse loop below leaves it out.
            i = saveTxtBytes.Length - 1;
            // BinaryWriter.Write(string) in save puts a length prefix before the text, so the
            // first token read back mixes that prefix with the first byte.
            saveTxtBytes[0] = Convert.ToByte(67);          // 先頭は正しく読めないので、適当な値を入れておく

            for (int j = 1; j < i; j++)
            {
                // Convert.ToByte throws for an empty token or one above 255. This is outside the
                // try, so the exception leaves load.
                saveTxtBytes[j] = Convert.ToByte(saveTxtSplit[j]);       // 格納されているデータをバイト配列に入れる
            }

            saveTxt = System.Text.Encoding.UTF8.GetString(saveTxtBytes);

            string[] sessionHashSplit = saveTxt.Split("|"[0]);           // 「|」で分割
            // Leaves out the segment after the final '|'.
            i = sessionHashSplit.Length - 1;
            for (int j = 0; j < i; j++)    // 配列の数だけまわして格納
            {
                string[] splitHash = sessionHashSplit[j].Split(":"[0]);

                // The first segment is the identifier, which has no ':' and so is skipped. An
                // entry whose key or value holds ':' splits into more than two parts and is
                // dropped.
                if (splitHash.Length == 2) hash[splitHash[0]] = splitHash[1];
            }

            // Replaces the whole in-memory hash, so keys that were set before load but are not in
            // the file are lost.
            _hash = hash;
            return true;
        }

        return false;
    }

    /**
     * データの保存
     */
    public static void save()
    {
        /**
         * ハッシュを「キー:値|」の形式の文字列にする
         */
        string hashStr = "sekikaobj|";   // セーブデータの識別子「sekikaobj|」
        foreach (String key in _hash.Keys)
        {
            // A key or value that contains ':' or '|' will not read back as the same entry,
            // because load splits on those characters.
            hashStr += System.Convert.ToString(key) + ":" + System.Convert.ToString(_hash[key]) + "|";
        }

        /**
         * UTF8のバイト値を空白区切りの10進数の文字列にする
         */
        byte[] hashStrBytes = System.Text.Encoding.UTF8.GetBytes(hashStr);
        int length = hashStrBytes.Length;

        hashStr = string.Empty;
        // For example, the bytes 97 and 98 become "97 98 ". The space after every number is what
        // load splits on.
        for (int i = 0; i < length; i++)hashStr += (hashStrBytes[i] + " ");

        // 文字列置換
        string[] rs = getRStrs();
        // Skips the empty last element. Pairs run in table order here, which is the reverse of
        // load.
        length = rs.Length - 1;

        for (int i = 0; i < length; i++)
        {
            string[] separations = rs[i].Split(":"[0]);
            hashStr = hashStr.Replace(separations[0], separations[1]);
        }

        // 作業フォルダの「save」にファイル保存
        FileStream fileStream = new FileStream("save", FileMode.Create, FileAccess.Write);
        BinaryWriter binaryWriter = new BinaryWriter(fileStream);
        // The string is written with a length prefix, which is why load cannot read the first
        // token.
        binaryWriter.Write(hashStr);
        binaryWriter.Close();
    }

    /**
     * セーブデータ全部削除
     */
    public static void deleteSaveData()
    {
        // Clears memory only; the file keeps its contents until the next save or init.
        _hash = new Hash();
        _loadFlag = false;
    }

    /**
     * ロード状態フラグの取得
     */
    public static bool getLoadCompFlag()
    {
        return _loadFlag;
    }

    /**
     * hash情報を削除する
     */
    public static void deleteHashData(string name) { _hash[name] = string.Empty; }

    /**
     * ハッシュのデータすべて削除
     */
    public static void allDeleteHashData() { _hash = new Hash(); }

    /**
    * intのデータ取得
    * @param name : データを格納するのに使用するハッシュの名前
     */
    public static int getData_Int(string name) { return !RuntimeServices.ToBool(_hash[name]) ? 0 : System.Convert.ToInt32(_hash[name]); }
    /// <summary>
    /// Reads the comma form written by setData(string, int[]). Empty fields, which that setter
    /// writes for zeros, stay 0, so ",5," gives {0, 5, 0}. Returns null when the key is absent or
    /// RuntimeServices.ToBool treats the value as false.
    /// </summary>
    public static int[] getData_IntArray(string name)
    {
        if (RuntimeServices.ToBool(_hash[name]))
        {
            string[] splits = System.Convert.ToString(_hash[name]).Split(","[0]);
            int length = splits.Length;
            int[] array = new int[length];

            for (int i = 0; i < length; i++)
                if (splits[i] != string.Empty) array[i] = System.Convert.ToInt32(splits[i]);

            return array;
        }

        return null;
    }

    /**
    * strのデータ取得
    * @param name : データを格納するのに使用するハッシュの名前
     */
    public static string getData_String(string name) { return !RuntimeServices.ToBool(_hash[name]) ? string.Empty : System.Convert.ToString(_hash[name]); }
    /// <summary>
    /// Fields come back exactly as stored, so a string that held ',' when it was saved yields extra
    /// elements.
    /// </summary>
    public static string[] getData_StringArray(string name)
    {
        return !RuntimeServices.ToBool(_hash[name]) ? null : System.Convert.ToString(_hash[name]).Split(","[0]);
    }

    /**
    * boolのデータ取得
    * @param name : データを格納するのに使用するハッシュの名前
     */
    public static bool getData_Bool(string name) { return RuntimeServices.ToBool(_hash[name]) && System.Convert.ToBoolean(System.Convert.ToInt32(_hash[name])); }
    /// <summary>
    /// Expects "1" or empty fields, as setData(string, bool[]) writes them. Any other non-empty
    /// field goes through ToInt32, where a nonzero value means true.
    /// </summary>
    public static bool[] getData_BoolArray(string name)
    {
        if (RuntimeServices.ToBool(_hash[name]))
        {
            string[] splits = System.Convert.ToString(_hash[name]).Split(","[0]);
            int length = splits.Length;
            bool[] array = new bool[length];

            for (int i = 0; i < length; i++)
            {
                if (splits[i] != string.Empty) array[i] = System.Convert.ToBoolean(System.Convert.ToInt32(splits[i]));
                else array[i] = false;
            }

            return array;
        }

        return null;
    }

    /**
     * intデータの保存
     * @param name   : データを格納するのに使用するハッシュの名前
     * @param num    : データ内容
     */
    public static void setData(string name, int num) { _hash[name] = System.Convert.ToString(num); }
    /// <summary>
    /// Zeros are written as empty fields, so {0, 5, 0} is stored as ",5,"; the commas keep the
    /// length.
    /// </summary>
    public static void setData(string name, int[] intArray)
    {        
        string str = string.Empty;
        int length = intArray.Length;
        int localJ = length - 1;
            
        for (int j = 0; j < length; j++)
        {
            if (intArray[j] != 0) str += System.Convert.ToString(intArray[j]);      //---0は出力しない
            if (j != localJ) str += ",";
        }

        _hash[name] = str;
    }
    /// <summary>
    /// Rows are joined with '_' and cells with ','. For example, {{1, 0}, {0, 2}} becomes "1,_,2".
    /// </summary>
    public static void setData(string name, int[,] intArray)
    {
        string str = string.Empty;
        int length = intArray.GetLength(0);
        int length2 = intArray.GetLength(1);
        int localI = length - 1;
        int localJ = length2 - 1;

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < length2; j++)
            {
                if (intArray[i, j] != 0) str += System.Convert.ToString(intArray[i, j]);      //---0は出力しない
                if (j != localJ) str += ",";
            }

            if (i != localI) str += "_";
        }

        _hash[name] = str;
    }

    /**
    * strデータの保存
    * @param name   : データを格納するのに使用するハッシュの名前
    * @param str    : データ内容
     */
    public static void setData(string name, string str) { _hash[name] = str; }
    /// <summary>
    /// An empty array stores an empty string.
    /// </summary>
    public static void setData(string name, string[] stringArray)
    {
        string str = string.Empty;
        int length = stringArray.Length;
        int localLength = length - 1;

        for (int i = 0; i < length; i++)
        {
            str += stringArray[i];
            if (i != localLength) str += ",";
        }

        _hash[name] = str;
    }
    /// <summary>
    /// Same row '_' and cell ',' layout as the int grid, with each cell copied as it is.
    /// </summary>
    public static void setData(string name, string[,] stringArray)
    {
        string str = string.Empty;
        int length = stringArray.GetLength(0);
        int length2 = stringArray.GetLength(1);
        int localI = length - 1;
        int localJ = length2 - 1;

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < length2; j++)
            {
                str += stringArray[i, j];
                if (j != localJ) str += ",";
            }

            if (i != localI) str += "_";
        }

        _hash[name] = str;
    }

    /**
    * boolのデータ保存
    * @param name  : データを格納するのに使用するハッシュの名前
    * @param bool  : データ内容（true : 1、false : 保存しない）
    */
    public static void setData(string name, bool Bool)
    {
        // true is stored as "1" and false as an empty string, so getData_Bool reads a false value
        // the same way as an absent key.
        int IntBool = System.Convert.ToInt32(Bool);
        if (IntBool == 1) _hash[name] = System.Convert.ToString(IntBool);
        else _hash[name] = string.Empty;
    }
    /// <summary>
    /// true becomes "1" and false becomes an empty field, so {true, false, true} gives "1,,1".
    /// </summary>
    public static void setData(string name, bool[] boolArray)
    {
        string str = string.Empty;
        int length = boolArray.Length;
        int localLength = length - 1;

        for (int i = 0; i < length; i++)
        {
            int intBool = System.Convert.ToInt32(boolArray[i]);

            if (intBool == 1) str += System.Convert.ToString(intBool);      //---falseは出力しない
            if (i != localLength) str += ",";
        }

        _hash[name] = str;
    }
    /// <summary>
    /// Same '_' and ',' layout as the int grid, with "1" for true and an empty field for false.
    /// </summary>
    public static void setData(string name, bool[,] boolArray)
    {
        string str = string.Empty;
        int length = boolArray.GetLength(0);
        int length2 = boolArray.GetLength(1);
        int localI = length - 1;
        int localJ = length2 - 1;

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < length2; j++)
            {
                int intBool = System.Convert.ToInt32(boolArray[i, j]);

                if (intBool == 1) str += System.Convert.ToString(intBool);      //---falseは出力しない
                if (j != localJ) str += ",";
            }

            if (i != localI) str += "_";
        }

        _hash[name] = str;
    }
}
