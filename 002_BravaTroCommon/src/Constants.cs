using System.Drawing;

namespace BravaTro.Common
{
    public class Constants
    {
        public const string NormalQuestions = "";
        public const string FreeQuestions = "0";
        public static readonly Color ColorAnsweredQuestion = Color.FromArgb(202, 214, 189); //pale green
        public static readonly Color ColorNewQuestion = Color.FromArgb(215, 224, 205); //tejfehér
        public static readonly Color ColorDisplayPanel1 = Color.FromArgb(22, 60, 34); //dark green
        public static readonly Color ColorDisplayPanel2 = Color.FromArgb(180, 198, 161); //light green
        public static readonly Color ColorWizardFont = Color.FromArgb(31, 141, 55); //medium green
        public static readonly Color ColorWizardSelectedFont = Color.FromArgb(186, 0, 0); //red (for selected menu item's foreground color).
        public static readonly Color ColorDisplayWarning = Color.DarkRed;
        public static readonly Font FontWizardMenu = new Font("Arial Narrow", 13);

        public const string InterviewCodeFile = "interview.tmp";
        public const string InterviewKeyFile = "key.tmp";
        public const string InterviewPasswordFile = "pwd.tmp";
        public const string ListFile = "FileList.xml";
        public const string UserFile = "User.xml";
        public const string StatusFile = "Status.txt";
        public const string VideoFile = "Video.wmv";
        public const string EncryptedFile = "Video.enc";
        public const string ResumeFile = "Resume.xml";
        public const string SpaceFile = "Space.txt";
        public const string UserIdFile = "userId.txt";

        public const string DefaultScenarioFile = "DefaultScenario.xml";
        public const string DemoScenarioFile = "DemoScenario.xml";


        //Ez az alkalmazás verziója.
        //Az update lépésekben ezt össze kell vetni a szerver által megadottal
        public const string ClientVersion = "1.0.0.0";

        //Wmv lejátszás profil mentése.
        public const string ProfileAudioTest = "ETAudioTest.prx";
        /// <summary>
        /// The constant name and the profile file name do not match. Code refers to the constant,
        /// so renaming the file means changing the value here.
        /// </summary>
        public const string ProfileVideoHigh = "ETVideoLow.prx";

        //Targy műveletek
        public const string ActionTypeEncode = "encode";

        //Tárhely korlátok
        public const long SoftSpaceLimit = 50000000000; //50 GB
        public const long HardSpaceLimit = 20000000000; //20 GB, ennél többet már nem indítunk el.

        public const string StartupSwitchUpload = "/upload";
        public const string StartupSwitchSetup = "/setup";

        /// <summary>
        /// The chunk size also sets the read buffer in UploadFile and how much is sent again after
        /// an InvalidBufferHash response.
        /// </summary>
        public const int UploadPackageSize = 1024 * 1024; //Fájlrészlet feltöltési méret.

        public const string DownloadPage = "Download.aspx";

        public const string SourceUrl = "https://emlektrezor.blob.core.windows.net/video";
    }
}
