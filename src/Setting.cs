/*
 * Holds the window, hotkey, tagging, upload and local-save options as plain public fields, with no
 * logic of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GameNow
{
    /// <summary>
    /// AllImageFez is the only field with an initializer, so every other field starts at its type's
    /// default. For example, Tag stays null until a list is assigned to it.
    /// </summary>
    public class Setting
    {
        //起動時位置
        public Point point;
        //最前面
        public Boolean MostTop;
        //透明度
        public decimal Opa;
        //選択フォルダ
        public String SelectGame;
        //選択したプロセスの出力先
        public Int32 SelectColor;
        //クイック保存
        public Boolean QuickShot;
        //アップロードを全て保存
        public Boolean AllImageNini;
        //タグ
        public List<String> Tag;
        //デフォルトのつぶやき
        public String TagDef;
        //アップロードの際の保存先
        public String ImageType;
        //ほっとキー
        public int HotKey;
        //イメージサービス
        public string ImageService;

        //保存オプション
        public int SaveOption;
        //ローカル保存先
        public string SavePath;

        //ふぇず
        public bool FezTweetOFF;
        //オールイメージ
        public int AllImageFez=0;
        //static
        public String StaFez;
    }
}
