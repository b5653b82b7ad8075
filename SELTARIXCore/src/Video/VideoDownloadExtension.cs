/*
 * Keeps static, ordered registries that map URLs to resolver types and answers lookups against
 * them. GetHandlerByURL tests page URLs against each handler's patterns, GetHandlerByStreamURL
 * tests media links against stream domain lists, and GetHandlerFeedByURL tests feed URLs.
 * GetPlaylistDownloader tests playlist URLs against a separate list. Every lookup scans its list
 * from the top and returns the first hit, or null. Page URLs that match no pattern can still fall
 * back to the generic VideoPlex entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SELTARIX.Core.Video.Resolvers;

namespace SELTARIX.Core.Video
{
    #region VideoDownloadExtension
    /// <summary>
    /// Holds no instance state apart from Name; the registries are static, shared by every caller,
    /// and never modified by any method here.
    /// </summary>
    public class VideoDownloadExtension
    {
        #region Constants

        /// <summary>
        /// Playlist patterns are kept apart from the single-video handlers; YouTube's pattern comes
        /// from its resolver. Each (?&lt;id&gt;...) group captures a run of characters excluding,
        /// among others, '/', '?', '&amp;' and '='.
        /// </summary>
        private static List<PlaylistDownloadHandler> playlistHandlers = new List<PlaylistDownloadHandler>() {
            new PlaylistDownloadHandler("YouTube", YouTubeResolver.PLAYLIST_PATTERN, typeof(YouTubeResolver)),
            new PlaylistDownloadHandler("Vimeo", "http(?:s)?://(?:www\\.)?vimeo\\.com/(channels)/(?<id>[^(?/)|^(\\?)|^(&)|^(=)]+)", typeof(VimeoResolver)),
            new PlaylistDownloadHandler("DailyMotion", "http(?:s)?:\\/\\/(?:www\\.)?dailymotion\\.com\\/playlist\\/(?<id>[^(?\\/)|^(\\?)|^(&)|^(=)]+)", typeof(DailyMotionResolver)),
            new PlaylistDownloadHandler("SoundCloud", "http(?:s)?://(?:www\\.)?soundcloud\\.com/(?<channel>[^?]+)/sets/(?<id>[^(?/)|^(\\?)|^(&)|^(=)]+)", typeof(SoundCloudResolver)),
        };

        /// <summary>
        /// The order is significant: every lookup scans from the top, so an earlier, looser pattern
        /// shadows later ones. The VideoPlex entry takes its pattern from
        /// VideoPlexResolver.SupportedSites and sits last, so it is tried only after every
        /// site-specific pattern fails. Only the YouTube entry is given feed URLs; all others pass
        /// null. The list is built when the class is first used, which also constructs a
        /// YouTubeResolver; an exception at that point surfaces as a TypeInitializationException.
        /// </summary>
        private static List<VideoDownloadHandler> handlers = new List<VideoDownloadHandler>() {

            #region ok
            new VideoDownloadHandler(
                "56.com", 
                "[http://]?(\\w*.)?[5][6]\\.[cC][oO][mM]/[a-z0-9]",
                typeof(FiftySixResolver), 
                FiftySixResolver.MainPageOfServer.URL, 
                FiftySixResolver.VIDEO_STREAM_DOMAINS, 
                null),
            
            new VideoDownloadHandler(
                "AOL", 
                "[http://]?(\\w*.)?aol.com/video/((view)|(show)|(channel))/", 
                typeof(AOLResolver), 
                AOLResolver.MainPageOfServer.URL, 
                AOLResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "startv", 
                "(http://)?([\\w]*.)?startv\\.com\\.tr(/[\\w]*.)*", 
                typeof(StarTVResolver), 
                StarTVResolver.MainPageOfServer.URL, 
                StarTVResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "Flickr", 
                "(http://)?.*flic\\.kr/.*$", 
                typeof(FlickrAltResolver),
                FlickrAltResolver.MainPageOfServer.URL, 
                FlickrAltResolver.VIDEO_STREAM_DOMAINS, 
                null),


             new VideoDownloadHandler(
                "Twitch", 
                "(?:[Tt][Ww][Ii][Tt][Cc][Hh]\\.[Tt][Vv])", 
                typeof(TwitchResolver), 
                TwitchResolver.MainPageOfServer.URL, 
                TwitchResolver.VIDEO_STREAM_DOMAINS, 
                null),

               

             new VideoDownloadHandler(
                "YouTube", 
                @"^(?:https?\:\/\/)?(?:www\.)?((?:youtube\.com|youtu.be|music\.youtube\.com))(\/(?:embed\/|[a-zA-Z0-9-_\.]+\?si\=[a-zA-Z0-9-_\.]+|v\/|watch\?v\=))([\w-]{10,12})(?:$|\&|\?\#).*", 
                typeof(YouTubeResolver), 
                YouTubeResolver.MainPageOfServer.URL, 
                YouTubeResolver.VIDEO_STREAM_DOMAINS, 
                new YouTubeResolver().GetFeedUrls()),

             new VideoDownloadHandler(
                "Google Video", 
                "(?:[Vv][Ii][Dd][Ee][Oo]\\.[Gg][Oo][Oo][Gg][Ll][Ee]\\.[Cc][Oo][Mm]/videoplay\\?docid=)(-?(\\w[\\w|-]*))", 
                typeof(GoogleVideoResolver), 
                GoogleVideoResolver.MainPageOfServer.URL, 
                GoogleVideoResolver.VIDEO_STREAM_DOMAINS, 
                null),

            new VideoDownloadHandler(
                "Meta Cafe", 
                "(?:[Mm][Ee][Tt][Aa][Cc][Aa][Ff][Ee]\\.[Cc][Oo][Mm]/watch/)(\\w[\\w|-]*)/(\\w[\\w|-]*)", 
                typeof(MetaCafeResolver), 
                MetaCafeResolver.MainPageOfServer.URL, 
                MetaCafeResolver.VIDEO_STREAM_DOMAINS, 
                null),
            new VideoDownloadHandler(
                "Vimeo", 
                @"https?://(?:www\.)?vimeo\.com/(?:channels|[0-9]+)", 
                typeof(VimeoResolver), 
                VimeoResolver.MainPageOfServer.URL, 
                VimeoResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "DailyMotion", 
                @"(?:(?:https?:)?\/\/)?(((?:www\.)?dailymotion\.com\/((embed\/video)|(video))\/(?:[a-zA-Z0-9\.]))|(dai\.ly\/([a-zA-Z0-9\.])))",
                typeof(DailyMotionResolver), 
                DailyMotionResolver.MainPageOfServer.URL, 
                DailyMotionResolver.VIDEO_STREAM_DOMAINS, 
                null),
            new VideoDownloadHandler(
                "MySpace", 
                "([Vv][Ii][Dd][Ss]\\.[Mm][Yy][Ss][Pp][Aa][Cc][Ee]\\.[Cc][Oo][Mm]/index\\.cfm\\?)|((www\\.)?myspace.com(/[a-z0-9]*)*(/video[s]?))", 
                typeof(MySpaceResolver), 
                MySpaceResolver.MainPageOfServer.URL, 
                MySpaceResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "FaceBook", 
                @"(?:(?:https?:)?\/\/)?(((?:www\.)?facebook\.com\/(([a-zA-Z0-9\.]+\/videos\/(?:[a-zA-Z0-9\.]+\/)?([0-9]+))|(watch\?v=([0-9]+))))|(fb\.watch\/([a-zA-Z0-9\.\-_\/]+\/)))",
                typeof(FaceBookResolver), 
                FaceBookResolver.MainPageOfServer.URL, 
                FaceBookResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "VBox7", 
                @"(http://)?([a-z0-9]*\.)*vbox7\.com/play:(?<vid>[a-zA-Z0-9\-]*)",
                typeof(VBox7Resolver), 
                VBox7Resolver.MainPageOfServer.URL, 
                VBox7Resolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "PornHub", 
                @"(http://)?.*[Pp][Oo][Rr][Nn][Hh][Uu][Bb]\.[Cc][Oo][Mm]/view_video.php\?viewkey=[0-9]*",
                typeof(PornHubResolver), 
                PornHubResolver.MainPageOfServer.URL, 
                PornHubResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "CollegeHumor", 
                "[http://]?(\\w*.)?[cC][oO][lL][lL][eE][gG][eE][hH][uU][mM][oO][rR].[cC][oO][mM]/[vV][iI][dD][eE][oO]/(?<videoid>[0-9]*)/",
                typeof(CollegeHumorResolver), 
                CollegeHumorResolver.MainPageOfServer.URL, 
                CollegeHumorResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "Spike", 
                "([http://]?(\\w*.)?[sS][pP][iI][kK][eE].[cC][oO][mM]/[vV][iI][dD][eE][oO]-[cC][lL][iI][pP][sS]/[a-z0-9]*/.*)|([http://]?(\\w*.)?[sS][pP][iI][kK][eE].[cC][oO][mM]/[fF][uU][lL][lL]-[eE][pP][iI][sS][oO][dD][eE][sS]/[a-z0-9]*/.*)",
                typeof(SpikeResolver), 
                SpikeResolver.MainPageOfServer.URL, 
                SpikeResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "Tube8", 
                "(https?://)?(www.)?[tT][uU][bB][eE]8.[cC][oO][mM]/[a-z]*/.*/(?<video_id>[0-9]*)",
                typeof(Tube8Resolver), 
                Tube8Resolver.MainPageOfServer.URL, 
                Tube8Resolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "SouthparkStudios", 
                "([http://]?[sS][oO][uU][tT][hH][pP][aA][rR][kK].[cC][cC].[cC][oO][mM]/[cC][lL][iI][pP][sS]/\\w*/.*)|([http://]?(\\w*.)?[sS][oO][uU][tT][hH][pP][aA][rR][kK].[cC][oO][mM]/[cC][lL][iI][pP][sS]/\\w*/.*)|([http://]?(\\w*.)?[sS][oO][uU][tT][hH][pP][aA][rR][kK].[cC][cC].[cC][oO][mM]/[fF][uU][lL][lL]-[eE][pP][iI][sS][oO][dD][eE][sS]/[a-z0-9-]*)",
                typeof(SouthParkStudiosResolver), 
                SouthParkStudiosResolver.MainPageOfServer.URL, 
                SouthParkStudiosResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "ComedyCentral", 
                @"https?://(?:www\.)?cc\.com/(?:episodes|video(?:-clips)?|collection-playlist|movies)/([a-zA-Z0-9-._]+)",
                typeof(ComedyCentralResolver), 
                ComedyCentralResolver.MainPageOfServer.URL, 
                ComedyCentralResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "SoundCloud", 
                "^https?://(www.)?soundcloud.com/((?!search)([a-zA-Z0-9-._]+)/){1}((?!sets)([a-zA-Z0-9-._]+)){1}\\??", 
                typeof(SoundCloudResolver), 
                SoundCloudResolver.MainPageOfServer.URL, 
                SoundCloudResolver.VIDEO_STREAM_DOMAINS, 
                null),

            #endregion
            
             new VideoDownloadHandler(
                "vk", 
                "(http://)?([\\w]*.)?vk.com/video(\\w*)", 
                typeof(VkVideoResolver), 
                VkVideoResolver.MainPageOfServer.URL, 
                VkVideoResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "XVideos", 
                @"(?:[Xx][Vv][Ii][Dd][Ee][Oo][Ss].[Cc][Oo][Mm]/video*)", 
                typeof(XVideosResolver), 
                XVideosResolver.MainPageOfServer.URL,
                XVideosResolver.VIDEO_STREAM_DOMAINS,
                null),

            new VideoDownloadHandler(
                "Instagram",
                @"(?:(?:http|https):\/\/)?(?:www\.)?(?:instagram\.com|instagr\.am)\/(?:reels|reel|p)\/([A-Za-z0-9-_\.]+)/",
                typeof(InstagramResolver),
                InstagramResolver.MainPageOfServer.URL,
                InstagramResolver.VIDEO_STREAM_DOMAINS,
                null),

             new VideoDownloadHandler(
                "Twitter", 
                @"(?:(?:http|https):\/\/)?(?:www\.)?(?:(?:twitter|x)\.com)\/([A-Za-z0-9-_\.]+)\/status\/([A-Za-z0-9-_\.]+)",
                typeof(TwitterResolver), 
                TwitterResolver.MainPageOfServer.URL, 
                TwitterResolver.VIDEO_STREAM_DOMAINS, 
                null),

             new VideoDownloadHandler(
                "VideoPlex",
                VideoPlexResolver.SupportedSites,
                typeof(VideoPlexResolver), 
                VideoPlexResolver.MainPageOfServer.URL,
                VideoPlexResolver.VIDEO_STREAM_DOMAINS,
                null),



        };

        /// <summary>
        /// A public, mutable list of site names written in the same form as handler Name values;
        /// "Tube8" and "XVideos", for example, appear in both.
        /// </summary>
        public static List<string> AdultSites = new List<string>() { 
            "PornHub", 
            "RedTube", 
            "Tube8",
            "XTube", 
            "XVideos", 
            "YouJizz", 
            "YouPorn"
        };
        #endregion

        #region Properties
        /// <summary>
        /// The only instance member; it returns a fixed label, while every lookup is static.
        /// </summary>
        public string Name
        {
            get { return "Video Downloader"; }
        }
        #endregion

        #region Methods

        #region Static Methods
        /// <summary>
        /// Finds the first handler with a stream domain that occurs in url as an ordinal,
        /// case-sensitive substring. A domain found anywhere, including inside a query string,
        /// counts as a match.
        /// </summary>
        public static VideoDownloadHandler GetHandlerByStreamURL(string url)
        {
            return handlers.FirstOrDefault(delegate(VideoDownloadHandler handler)
            {
                bool isHandler = false;
                // Entries built without stream domains can never match here.
                if (handler.VideoStreamDomains != null)
                {
                    foreach (String domain in handler.VideoStreamDomains)
                    {
                        if (url.Contains(domain))
                        {
                            isHandler = true;
                            break;
                        }
                    }
                }

                return isHandler;
            });
        }

        /// <summary>
        /// Returns the first handler whose FeedMatchs accepts url, or null, in the same first-wins
        /// registry order.
        /// </summary>
        public static VideoDownloadHandler GetHandlerFeedByURL(string url)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i].FeedMatchs(url))
                {
                    return handlers[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a page URL to a handler by taking the first entry whose Matchs accepts it. It
        /// makes one detour for matched pages whose handler's main page URL contains "ted.com".
        /// When no pattern matches, it falls back to VideoPlex; otherwise it returns null.
        /// </summary>
        public static VideoDownloadHandler GetHandlerByURL(string url)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i].Matchs(url))
                {
                    string pattern = handlers[i].UrlRegExpr;

                    //TED Talks Fix
                    if (handlers[i].MainPageUrl.IndexOf("ted.com") != -1)
                    {
                        // Inside a lookup, the matched page is downloaded once to see whether it
                        // embeds a YouTube player, adding a network request to the call.
                        SELTARIX.Core.Helpers.HttpHelper helper = new SELTARIX.Core.Helpers.HttpHelper();
                        string htmlData = helper.GetData(new Models.ResourceLocation(url), 35000, Core.Helpers.USERAGENTS.Default, false);
                        if(htmlData.IndexOf("\"service\":\"YouTube\"") != -1)
                        {
                            // When the page JSON carries "service":"YouTube", the first handler
                            // whose main page URL contains "youtube.com" is returned in place of
                            // the matched one. If none exists, the matched handler is returned as
                            // usual.
                            var downloadHandler = handlers.FirstOrDefault(x => x.MainPageUrl.Contains("youtube.com"));
                            if (downloadHandler != null)
                            {
                                string youtubeID = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(htmlData, "\"external\":"), "\"code\":\"", "\"");
                                url = "http://www.youtube.com/watch?v=" + youtubeID;
                                return downloadHandler;
                            }
                        }

                    }


                    // The plain case: the first matching entry wins, even if later entries would
                    // match too.
                    return handlers[i];
                }
            }

            // Reached only when no pattern matched. A link that BaseResolver accepts goes to the
            // generic entry, which is found by the exact Name "VideoPlex", so renaming that entry
            // breaks this fallback.
            if (BaseResolver.IsDownloadLinkValid(url))
            {
                return handlers.FirstOrDefault(h => h.Name == "VideoPlex");
            }

            return null;
        }

        /// <summary>
        /// This search is independent of GetHandlerByURL, so one URL can have both a playlist
        /// handler and a single-video handler; a vimeo.com/channels/... URL matches both lists.
        /// </summary>
        public static PlaylistDownloadHandler GetPlaylistDownloader(string url)
        {
            return playlistHandlers.FirstOrDefault(delegate (PlaylistDownloadHandler handler)
            {
                return CheckIfPlaylistDownloader(handler, url);
            });
        }

        /// <summary>
        /// Entries whose pattern is null, empty or whitespace never match.
        /// </summary>
        private static bool CheckIfPlaylistDownloader(PlaylistDownloadHandler handler, string url)
        {
            if (!string.IsNullOrWhiteSpace(handler.RegExp))
            {
                // A new Regex is built on each call with default options, so matching is
                // case-sensitive and succeeds on a match anywhere in url. An invalid pattern
                // throws ArgumentException here.
                Regex regex = new Regex(handler.RegExp);
                return regex.IsMatch(url);
            }

            return false;
        }
        #endregion

        #endregion
    }
    #endregion
}
