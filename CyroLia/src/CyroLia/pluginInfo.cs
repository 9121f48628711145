/*
 * Holds one plugin's listing details and download state. The properties are plain get/set pairs
 * with no validation, change notification or loading logic. Callers fill and read them, and must
 * refresh any display themselves after changing a value.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CyroLia
{
    public class pluginInfo
    {
        /// <summary>
        /// Backing fields, each read and written directly by one property.
        /// </summary>
        private string _installState;
        /// <summary>
        /// The download and progress flags are independent. Nothing here keeps them consistent with
        /// each other or with installState.
        /// </summary>
        private bool _fileDownLoading;
        /// <summary>
        /// No range is enforced, so whether the value is a 0-1 fraction or a 0-100 percent is left
        /// to the writer and the reader.
        /// </summary>
        private double _progressPercentage;
        private bool _progressStart;
        private string _pluginName;
        private string _byStr;
        private string _description;
        private string _version;
        /// <summary>
        /// Size, rating and downloads are kept as display text, not numbers. Sorting or comparing
        /// them orders by characters, not by value.
        /// </summary>
        private string _size;
        private string _imageStr;
        private string _iconStr;
        /// <summary>
        /// The images are not loaded from iconStr or imageStr here. Both start null until a caller
        /// assigns them.
        /// </summary>
        private Image _iconPicture;
        private string _rating;
        private string _downloads;
        private string _urlStr;
        private Image _imagePicture;
        private string _kantarisFileName;
        
        /// <summary>
        /// Backs ID and starts at 0, so new items share ID 0 until the caller numbers them.
        /// </summary>
        private int id;



        /// <summary>
        /// 安装状态 INSTALL 可以安装的状态，INSTALLED 已经安装，VERSIONNEW 新版本更新，PLUGOFF 禁止插件
        /// </summary>
        public string installState
        {
            get { return _installState; }
            set { _installState = value; }
        }

        /// <summary>
        /// 表示插件文件正在下载
        /// </summary>
        public bool fileDownLoading
        {
            get { return _fileDownLoading; }
            set { _fileDownLoading = value; }
        }

        /// <summary>
        /// 下载进度
        /// </summary>
        public double progressPercentage
        {
            get { return _progressPercentage; }
            set { _progressPercentage = value; }
        }

        /// <summary>
        /// 进度条开始
        /// </summary>
        public bool progressStart
        {
            get { return _progressStart; }
            set { _progressStart = value; }
        }

        /// <summary>
        /// 插件名字
        /// </summary>
        public string pluginName
        {
            get { return _pluginName; }
            set { _pluginName = value; }
        }

        /// <summary>
        /// 插件开发商
        /// </summary>
        public string byStr
        {
            get { return _byStr; }
            set { _byStr = value; }
        }

        /// <summary>
        /// 详细信息
        /// </summary>
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// 版本号
        /// </summary>
        public string version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// 插件大小
        /// </summary>
        public string size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// 大图标地址
        /// </summary>
        public string imageStr
        {
            get { return _imageStr; }
            set { _imageStr = value; }
        }

        /// <summary>
        /// 小图标地址
        /// </summary>
        public string iconStr
        {
            get { return _iconStr; }
            set { _iconStr = value; }
        }

        /// <summary>
        /// 小图标图像
        /// </summary>
        public Image iconPicture
        {
            get { return _iconPicture; }
            set { _iconPicture = value; }
        }

        /// <summary>
        /// 评价
        /// </summary>
        public string rating
        {
            get { return _rating; }
            set { _rating = value; }
        }

        /// <summary>
        /// 下载量
        /// </summary>
        public string downloads
        {
            get { return _downloads; }
            set { _downloads = value; }
        }

        /// <summary>
        /// 插件下载地址
        /// </summary>
        public string urlStr
        {
            get { return _urlStr; }
            set { _urlStr = value; }
        }

        /// <summary>
        /// 插件大图标
        /// </summary>
        public Image imagePicture
        {
            get { return _imagePicture; }
            set { _imagePicture = value; }
        }

        /// <summary>
        /// 插件kfz名字
        /// </summary>
        public string kantarisFileName
        {
            get { return _kantarisFileName; }
            set { _kantarisFileName = value; }
        }

        /// <summary>
        /// 插件在显示光标列表中的序列
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }


        /// <summary>
        /// Every string except byStr starts empty rather than null, and byStr stays null.
        /// installState starts as the lowercase "install", so comparisons with == must use that
        /// exact case.
        /// </summary>
        public pluginInfo()
        {
            id = 0;
            _installState = "install";
            _fileDownLoading = false ;
            _progressPercentage = 0;
            _pluginName = "";
            _version = "";
            _size = "";
            _urlStr = "";
            _description = "";
            _downloads = "";
            _iconStr = "";
            _imageStr = "";
            _rating = "";
            _kantarisFileName ="";
        }
    }
}
