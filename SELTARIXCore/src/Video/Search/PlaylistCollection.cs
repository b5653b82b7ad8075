/*
 * Holds one playlist record as plain get/set properties with no logic of its own; the owner
 * appears twice, as a nested PlaylistUser and as the numeric user_id, and nothing here keeps the
 * two in step.
 */
namespace SELTARIX.Core.Video.Search {
    public class PlaylistCollection {
        public int id { get; set; }
        public string artwork_url { get; set; }
        public string created_at { get; set; }
        public string description { get; set; }
        public int duration { get; set; }
        public string embeddable_by { get; set; }
        public string genre { get; set; }
        public string kind { get; set; }
        /// <summary>
        /// Typed as object, so label_id, purchase_title and secret_token accept any value,
        /// including null.
        /// </summary>
        public object label_id { get; set; }
        public string label_name { get; set; }
        public string license { get; set; }
        public int likes_count { get; set; }
        public string permalink { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword public serve as the property name.
        /// </summary>
        public bool @public { get; set; }
        public object purchase_title { get; set; }
        public string purchase_url { get; set; }
        public string release { get; set; }
        public string release_date { get; set; }
        public int reposts_count { get; set; }
        public string sharing { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        public bool? streamable { get; set; }
        public string tag_list { get; set; }
        public string title { get; set; }
        public int track_count { get; set; }
        public PlaylistUser user { get; set; }
        public int user_id { get; set; }
        public string last_modified { get; set; }
        public string uri { get; set; }
        public object secret_token { get; set; }
        public string permalink_url { get; set; }
    }

}
