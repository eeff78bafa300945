/*
 * Writes a numbered PNG screenshot every frame while recording is on, and the q key toggles
 * recording. Start sets the frame rates and calls startCapture, which prepares the folder and the
 * file prefix that Update uses for each image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * ゲームのスクリーンショットをpng形式で連続撮影する
 */
[System.Serializable]
public class ScreenCapture : MonoBehaviour
{
    public string       directoryPath;          // どこに保存するかパスを決めてください
    public int          captureFramerate;       // キャプチャ時のフレームレート
    public bool         start;                  // 初回キャプチャ撮影が始まるかのフラグ
    public int          endFlame;               // 終了フレーム。0の場合、永久あるいはコードでキャプチャ終了選択
    private int         _flame;                 // フレーム数カウント用

    private bool        _recFlag;               // キャプチャスタート
    private bool        _inputFlag;             // 入力管理用bool変数
    
    public ScreenCapture()
    {
        directoryPath = string.Empty;
        captureFramerate = 30;
    }

    public virtual void Start()
    {
        // アクティブであればキャプチャの準備を開始する
        Application.targetFrameRate = captureFramerate;
        // Game time then advances a fixed 1/captureFramerate per frame, so the saved images play
        // back at that rate however slowly frames render.
        Time.captureFramerate = captureFramerate;
        if (gameObject.activeSelf) startCapture();
    }

    // キャプチャ撮影開始
    public virtual void startCapture()
    {
        gameObject.SetActive(true);
        if (!System.IO.Directory.Exists(directoryPath)) System.IO.Directory.CreateDirectory(directoryPath);
        // From here on directoryPath is a file prefix, e.g. 'shots' becomes
        // 'shots/ScreenCapture_'.
        directoryPath += "/ScreenCapture_";
        // 開始フラグが立っていれば撮影開始
        if (start) _recFlag = true;
    }

    // キャプチャ撮影終了
    public virtual void stopCapture() { gameObject.SetActive(false); }

    // キャプチャ更新
    public virtual void Update ()
    {
        // qキーで撮影の開始・停止を切り替える
        if (Input.GetKey("q")) { if (!_inputFlag)
        {
            // _inputFlag stays set while q is held, so one press toggles recording only once, and
            // it clears on release.
            _inputFlag = true;
            _recFlag = !_recFlag;
            if (_recFlag) Debug.Log("キャプチャ開始");
            else Debug.Log("キャプチャ停止");
        }
        }
        else _inputFlag = false;

        // 出力
        if (_recFlag){
            UnityEngine.ScreenCapture.CaptureScreenshot(directoryPath + _flame + ".png");
            _flame++;
            // With endFlame 3, images 0 to 3 are saved, and the stop happens when _flame reaches
            // 4.
            if (endFlame > 0 && _flame > endFlame){
                stopCapture();
                Debug.Log("キャプチャ動作の完全停止");
            }
        }
    }
}
