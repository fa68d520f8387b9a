/*
 * Holds service keys, identifiers and build lists as public members with no instance state, so
 * callers read them through the type name. The const strings are fixed at compile time. The static
 * strings and arrays are built once, when the class is first used, and are not readonly, so they
 * can be reassigned or edited at run time. SCRIPTS is the only member built from another one,
 * CRASHLYTICS_API_KEY.
 */
using UnityEngine;

namespace UIEditor.ID
{
    public class Config : MonoBehaviour
    {
        public const string JALNOTIA_TWITTER_PAGE = "example_page";
        public const string JALNOTIA_TWITTER_ID = "YOUR_TWITTER_ID";
        public const string TWEET_FOLLOW = "example_app_test";
        public const string TWEET_FOLLOW_CHBT = "example_follow";

        public const string JALNOTIA_FACEBOOK_ID = "YOUR_FACEBOOK_PAGE_ID";
        public const string JALNOTIA_FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// The permission names are joined with commas and no spaces into one const string, from
        /// "publish_actions,user_birthday," through to "email".
        /// </summary>
        public const string FACEBOOK_PERMISSIONS = "publish_actions," +
                                                   "user_birthday," +
                                                   "user_location," +
                                                   "user_groups," +
                                                   "user_likes," +
                                                   "user_work_history," +
                                                   "email";
        public const string CHBT_FACEBOOK_PAGEID = "YOUR_SECOND_FACEBOOK_PAGE_ID";
        public const string G15_FACEBOOK_LINK = "https://store.example/app/g15";

        public const string PARSE_APPLICATION_ID = "YOUR_PARSE_APPLICATION_ID";
        public const string PARSE_CLIENT_KEY = "YOUR_PARSE_CLIENT_KEY";
        public const string CRASHLYTICS_API_KEY = "YOUR_CRASHLYTICS_API_KEY";
        public const string REACHABILITY_HOST = "203.0.113.10";

        public const string AMAZON_ACCESS_KEY = "YOUR_AMAZON_ACCESS_KEY";
        public const string AMAZON_SECRET_KEY = "YOUR_AMAZON_SECRET_KEY";
        public const string AMAZON_STAT_BUCKET = "stat-test-bucket";

        public const string FLYRRY_API_KEY = "YOUR_FLURRY_API_KEY";

        public const string CHARTBOOST_APPID = "YOUR_CHARTBOOST_APP_ID";
        public const string CHARTBOOST_SIGNATURE = "YOUR_CHARTBOOST_SIGNATURE";

        public const string EVERYPLAY_CLIENT_ID = "YOUR_EVERYPLAY_CLIENT_ID";
        public const string EVERYPLAY_CLIENT_SECRET = "YOUR_EVERYPLAY_CLIENT_SECRET";
        public const string EVERYPLAY_REDIRECT_URI = "https://redirect.example/everyplay";
        public const string OUTER_FRAMEWORKS_PATH = "Frameworks";

        /// <summary>
        /// Holds 14 product ids separated by commas. Several commas are followed by a newline and a
        /// run of spaces from the literal, so a split on ',' alone leaves that whitespace at the
        /// start of those ids, and they must be trimmed to match exactly.
        /// </summary>
        public static string IAP_PRODUCTS = "com.cc.kids_mode,\n" +
                                            "                                          com.cc.ads_removing,\n" +
                                            "                                          com.cc.coins.x2,com.cc.coins.x3,com.cc.coins.x5,\n" +
                                            "                                          com.cc.coins.buy10000,com.cc.coins.buy20000,com.cc.coins.buy50000,\n" +
                                            "                                          com.cc.coins.buy80000,com.cc.coins.buy100000,com.cc.coins.buy200000,\n" +
                                            "                                          com.cc.coins.buy300000,com.cc.coins.buy500000,com.cc.coins.buy1million";

        /// <summary>
        /// Five frameworks and one static .a library, listed by file name only.
        /// </summary>
        public static string[] OUTER_FRAMEWORKS = { "FacebookSDK.framework", "Parse.framework",
			                                      "AWSRuntime.framework", "AWSS3.framework", "Crashlytics.framework",
                                                  "libFlurry_4.2.3.a"};
        public static string[] INNER_FRAMEWORKS = { "Accounts.framework", "AdSupport.framework",
			                                        "MobileCoreServices.framework", "Security.framework",
			                                        "Social.framework", "StoreKit.framework",
	                                                "Twitter.framework", "CoreTelephony.framework","Accelerate.framework",
                                                    "AssetsLibrary.framework","AudioToolbox.framework", "CoreImage.framework",
                                                    "Security.framework", "MessageUI.framework"};
        public static string[] INNER_DYLIBS = { "libz.1.1.3.dylib", "libsqlite3.0.dylib" };
        /// <summary>
        /// The single entry is the run script path, one space, then CRASHLYTICS_API_KEY as its
        /// argument.
        /// </summary>
        public static string[] SCRIPTS = { "./Crashlytics.framework/run " + CRASHLYTICS_API_KEY };

        /// <summary>
        /// Extensions are written without the leading dot. "uib" is the extension Loader filters
        /// on, although Loader uses its own "*.uib" and ".uib" literals rather than this array.
        /// </summary>
        public static string[] EXTENSIONS = { "uib" };
        /// <summary>
        /// The statistics name and version values are kept as strings, not numbers.
        /// </summary>
        public const string STAT_APP_NAME = "CC";
        public const string STAT_VER = "2.0";
        public const string STAT_HASH_VER = "1.1";
        public const string STAT_FOLDER_NAME = "userInfo";
    }
}
