namespace Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "11.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SAPLibResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SAPLibResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.SAPLibResources", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddFacebookLikeToFeed {
            get {
                return ResourceManager.GetString("AddFacebookLikeToFeed", resourceCulture);
            }
        }
        
        internal static string AddFeedDiscoveryLink {
            get {
                return ResourceManager.GetString("AddFeedDiscoveryLink", resourceCulture);
            }
        }
        
        internal static string AddMetaButton {
            get {
                return ResourceManager.GetString("AddMetaButton", resourceCulture);
            }
        }
        
        internal static string AddMetaLinkButton {
            get {
                return ResourceManager.GetString("AddMetaLinkButton", resourceCulture);
            }
        }
        
        internal static string AddThisButtonAltText {
            get {
                return ResourceManager.GetString("AddThisButtonAltText", resourceCulture);
            }
        }
        
        internal static string AddTweetThisToFeed {
            get {
                return ResourceManager.GetString("AddTweetThisToFeed", resourceCulture);
            }
        }
        
        internal static string Administration {
            get {
                return ResourceManager.GetString("Administration", resourceCulture);
            }
        }
        
        internal static string AllowCommentTitle {
            get {
                return ResourceManager.GetString("AllowCommentTitle", resourceCulture);
            }
        }
        
        internal static string AllowWebSiteUrlForComments {
            get {
                return ResourceManager.GetString("AllowWebSiteUrlForComments", resourceCulture);
            }
        }
        
        internal static string ArchiveDateGridHeader {
            get {
                return ResourceManager.GetString("ArchiveDateGridHeader", resourceCulture);
            }
        }
        
        internal static string ArchiveMetaDescriptionFormat {
            get {
                return ResourceManager.GetString("ArchiveMetaDescriptionFormat", resourceCulture);
            }
        }
        
        internal static string AttachmentRequiresSaveInfo {
            get {
                return ResourceManager.GetString("AttachmentRequiresSaveInfo", resourceCulture);
            }
        }
        
        internal static string Attachments {
            get {
                return ResourceManager.GetString("Attachments", resourceCulture);
            }
        }
        
        internal static string ButtonDisabledPleaseWait {
            get {
                return ResourceManager.GetString("ButtonDisabledPleaseWait", resourceCulture);
            }
        }
        
        internal static string CategoryMetaDescriptionFormat {
            get {
                return ResourceManager.GetString("CategoryMetaDescriptionFormat", resourceCulture);
            }
        }
        
        internal static string CommentsRequireAuthenticationMessage {
            get {
                return ResourceManager.GetString("CommentsRequireAuthenticationMessage", resourceCulture);
            }
        }
        
        internal static string CommentSystemSetting {
            get {
                return ResourceManager.GetString("CommentSystemSetting", resourceCulture);
            }
        }
        
        internal static string CommentSystemSettings {
            get {
                return ResourceManager.GetString("CommentSystemSettings", resourceCulture);
            }
        }
        
        internal static string CompareHistoryToCurrentLink {
            get {
                return ResourceManager.GetString("CompareHistoryToCurrentLink", resourceCulture);
            }
        }
        
        internal static string ContentMetaContentRequired {
            get {
                return ResourceManager.GetString("ContentMetaContentRequired", resourceCulture);
            }
        }
        
        internal static string ContentMetaDeleteWarning {
            get {
                return ResourceManager.GetString("ContentMetaDeleteWarning", resourceCulture);
            }
        }
        
        internal static string ContentMetaDirLabel {
            get {
                return ResourceManager.GetString("ContentMetaDirLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetaGridCancelButton {
            get {
                return ResourceManager.GetString("ContentMetaGridCancelButton", resourceCulture);
            }
        }
        
        internal static string ContentMetaGridDeleteButton {
            get {
                return ResourceManager.GetString("ContentMetaGridDeleteButton", resourceCulture);
            }
        }
        
        internal static string ContentMetaGridEditButton {
            get {
                return ResourceManager.GetString("ContentMetaGridEditButton", resourceCulture);
            }
        }
        
        internal static string ContentMetaGridMoveDownButton {
            get {
                return ResourceManager.GetString("ContentMetaGridMoveDownButton", resourceCulture);
            }
        }
        
        internal static string ContentMetaGridMoveUpButton {
            get {
                return ResourceManager.GetString("ContentMetaGridMoveUpButton", resourceCulture);
            }
        }
        
        internal static string ContentMetaGridUpdateButton {
            get {
                return ResourceManager.GetString("ContentMetaGridUpdateButton", resourceCulture);
            }
        }
        
        internal static string ContentMetaLangCodeLabel {
            get {
                return ResourceManager.GetString("ContentMetaLangCodeLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetaLinkDeleteWarning {
            get {
                return ResourceManager.GetString("ContentMetaLinkDeleteWarning", resourceCulture);
            }
        }
        
        internal static string ContentMetaLinkHrefRequired {
            get {
                return ResourceManager.GetString("ContentMetaLinkHrefRequired", resourceCulture);
            }
        }
        
        internal static string ContentMetaLinkRelRequired {
            get {
                return ResourceManager.GetString("ContentMetaLinkRelRequired", resourceCulture);
            }
        }
        
        internal static string ContentMetaMetaContentLabel {
            get {
                return ResourceManager.GetString("ContentMetaMetaContentLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetaMetaHrefLabel {
            get {
                return ResourceManager.GetString("ContentMetaMetaHrefLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetaNameLabel {
            get {
                return ResourceManager.GetString("ContentMetaNameLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetaNameRequired {
            get {
                return ResourceManager.GetString("ContentMetaNameRequired", resourceCulture);
            }
        }
        
        internal static string ContentMetaRelLabel {
            get {
                return ResourceManager.GetString("ContentMetaRelLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetaSchemeLabel {
            get {
                return ResourceManager.GetString("ContentMetaSchemeLabel", resourceCulture);
            }
        }
        
        internal static string ContentMetHrefLangLabel {
            get {
                return ResourceManager.GetString("ContentMetHrefLangLabel", resourceCulture);
            }
        }
        
        internal static string ContentNotifyOnComment {
            get {
                return ResourceManager.GetString("ContentNotifyOnComment", resourceCulture);
            }
        }
        
        internal static string ContentTab {
            get {
                return ResourceManager.GetString("ContentTab", resourceCulture);
            }
        }
        
        internal static string CreatedDateGridHeader {
            get {
                return ResourceManager.GetString("CreatedDateGridHeader", resourceCulture);
            }
        }
        
        internal static string CurrentVersionHeadingFormat {
            get {
                return ResourceManager.GetString("CurrentVersionHeadingFormat", resourceCulture);
            }
        }
        
        internal static string CustomCssClassSetting {
            get {
                return ResourceManager.GetString("CustomCssClassSetting", resourceCulture);
            }
        }
        
        internal static string CustomCssClassSettingRegexWarning {
            get {
                return ResourceManager.GetString("CustomCssClassSettingRegexWarning", resourceCulture);
            }
        }
        
        internal static string DeleteAllHistoryButton {
            get {
                return ResourceManager.GetString("DeleteAllHistoryButton", resourceCulture);
            }
        }
        
        internal static string DeleteAllHistoryWarning {
            get {
                return ResourceManager.GetString("DeleteAllHistoryWarning", resourceCulture);
            }
        }
        
        internal static string DeleteHistoryButton {
            get {
                return ResourceManager.GetString("DeleteHistoryButton", resourceCulture);
            }
        }
        
        internal static string DeleteHistoryItemWarning {
            get {
                return ResourceManager.GetString("DeleteHistoryItemWarning", resourceCulture);
            }
        }
        
        internal static string DeleteImageAltText {
            get {
                return ResourceManager.GetString("DeleteImageAltText", resourceCulture);
            }
        }
        
        internal static string DialogCloseLink {
            get {
                return ResourceManager.GetString("DialogCloseLink", resourceCulture);
            }
        }
        
        internal static string DisqusSiteShortName {
            get {
                return ResourceManager.GetString("DisqusSiteShortName", resourceCulture);
            }
        }
        
        internal static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        internal static string DraftsFormat {
            get {
                return ResourceManager.GetString("DraftsFormat", resourceCulture);
            }
        }
        
        internal static string DropFile {
            get {
                return ResourceManager.GetString("DropFile", resourceCulture);
            }
        }
        
        internal static string DropFiles {
            get {
                return ResourceManager.GetString("DropFiles", resourceCulture);
            }
        }
        
        internal static string EditImageAltText {
            get {
                return ResourceManager.GetString("EditImageAltText", resourceCulture);
            }
        }
        
        internal static string EditPostPageTitle {
            get {
                return ResourceManager.GetString("EditPostPageTitle", resourceCulture);
            }
        }
        
        internal static string EnableContentRatingSetting {
            get {
                return ResourceManager.GetString("EnableContentRatingSetting", resourceCulture);
            }
        }
        
        internal static string EnableRatingCommentsSetting {
            get {
                return ResourceManager.GetString("EnableRatingCommentsSetting", resourceCulture);
            }
        }
        
        internal static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        internal static string ExcerptModeSettings {
            get {
                return ResourceManager.GetString("ExcerptModeSettings", resourceCulture);
            }
        }
        
        internal static string ExcerptTab {
            get {
                return ResourceManager.GetString("ExcerptTab", resourceCulture);
            }
        }
        
        internal static string ExpiredPostsFormat {
            get {
                return ResourceManager.GetString("ExpiredPostsFormat", resourceCulture);
            }
        }
        
        internal static string ExpiredSAPLibPosts {
            get {
                return ResourceManager.GetString("ExpiredSAPLibPosts", resourceCulture);
            }
        }
        
        internal static string FacebookLikeButtonHeight {
            get {
                return ResourceManager.GetString("FacebookLikeButtonHeight", resourceCulture);
            }
        }
        
        internal static string FacebookLikeButtonShowFaces {
            get {
                return ResourceManager.GetString("FacebookLikeButtonShowFaces", resourceCulture);
            }
        }
        
        internal static string FacebookLikeButtonTheme {
            get {
                return ResourceManager.GetString("FacebookLikeButtonTheme", resourceCulture);
            }
        }
        
        internal static string FacebookLikeButtonWidth {
            get {
                return ResourceManager.GetString("FacebookLikeButtonWidth", resourceCulture);
            }
        }
        
        internal static string FeedSettings {
            get {
                return ResourceManager.GetString("FeedSettings", resourceCulture);
            }
        }
        
        internal static string FileUpload {
            get {
                return ResourceManager.GetString("FileUpload", resourceCulture);
            }
        }
        
        internal static string FirstLastFormat {
            get {
                return ResourceManager.GetString("FirstLastFormat", resourceCulture);
            }
        }
        
        internal static string FriendlyUrlRegexWarning {
            get {
                return ResourceManager.GetString("FriendlyUrlRegexWarning", resourceCulture);
            }
        }
        
        internal static string GeneralSettings {
            get {
                return ResourceManager.GetString("GeneralSettings", resourceCulture);
            }
        }
        
        internal static string GoogleMapEnableDirectionsSetting {
            get {
                return ResourceManager.GetString("GoogleMapEnableDirectionsSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapEnableLocalSearchSetting {
            get {
                return ResourceManager.GetString("GoogleMapEnableLocalSearchSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapEnableMapTypeSetting {
            get {
                return ResourceManager.GetString("GoogleMapEnableMapTypeSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapEnableZoomSetting {
            get {
                return ResourceManager.GetString("GoogleMapEnableZoomSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapHeightSetting {
            get {
                return ResourceManager.GetString("GoogleMapHeightSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapIncludeWithExcerptSetting {
            get {
                return ResourceManager.GetString("GoogleMapIncludeWithExcerptSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapInitialMapTypeSetting {
            get {
                return ResourceManager.GetString("GoogleMapInitialMapTypeSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapInitialZoomSetting {
            get {
                return ResourceManager.GetString("GoogleMapInitialZoomSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapShowInfoWindowSetting {
            get {
                return ResourceManager.GetString("GoogleMapShowInfoWindowSetting", resourceCulture);
            }
        }
        
        internal static string GoogleMapWidthSetting {
            get {
                return ResourceManager.GetString("GoogleMapWidthSetting", resourceCulture);
            }
        }
        
        internal static string HideDetailsFromUnauthencticated {
            get {
                return ResourceManager.GetString("HideDetailsFromUnauthencticated", resourceCulture);
            }
        }
        
        internal static string IncludeDownloadLinkForMediaAttachments {
            get {
                return ResourceManager.GetString("IncludeDownloadLinkForMediaAttachments", resourceCulture);
            }
        }
        
        internal static string IncludeInSearchIndex {
            get {
                return ResourceManager.GetString("IncludeInSearchIndex", resourceCulture);
            }
        }
        
        internal static string IncludeInSiteMap {
            get {
                return ResourceManager.GetString("IncludeInSiteMap", resourceCulture);
            }
        }
        
        internal static string IntenseDebateAccountId {
            get {
                return ResourceManager.GetString("IntenseDebateAccountId", resourceCulture);
            }
        }
        
        internal static string IsPublishedLabel {
            get {
                return ResourceManager.GetString("IsPublishedLabel", resourceCulture);
            }
        }
        
        internal static string ListViewSettings {
            get {
                return ResourceManager.GetString("ListViewSettings", resourceCulture);
            }
        }
        
        internal static string LowerSidebar {
            get {
                return ResourceManager.GetString("LowerSidebar", resourceCulture);
            }
        }
        
        internal static string ManageCategories {
            get {
                return ResourceManager.GetString("ManageCategories", resourceCulture);
            }
        }
        
        internal static string MapGetDirectionsButton {
            get {
                return ResourceManager.GetString("MapGetDirectionsButton", resourceCulture);
            }
        }
        
        internal static string MapHeightRegexWarning {
            get {
                return ResourceManager.GetString("MapHeightRegexWarning", resourceCulture);
            }
        }
        
        internal static string MapSettings {
            get {
                return ResourceManager.GetString("MapSettings", resourceCulture);
            }
        }
        
        internal static string MapWidthRegexWarning {
            get {
                return ResourceManager.GetString("MapWidthRegexWarning", resourceCulture);
            }
        }
        
        internal static string MaxFeedItems {
            get {
                return ResourceManager.GetString("MaxFeedItems", resourceCulture);
            }
        }
        
        internal static string MaxMetaweblogRecentItems {
            get {
                return ResourceManager.GetString("MaxMetaweblogRecentItems", resourceCulture);
            }
        }
        
        internal static string MetaAdditionalLabel {
            get {
                return ResourceManager.GetString("MetaAdditionalLabel", resourceCulture);
            }
        }
        
        internal static string MetaDescriptionLabel {
            get {
                return ResourceManager.GetString("MetaDescriptionLabel", resourceCulture);
            }
        }
        
        internal static string MetaKeywordsLabel {
            get {
                return ResourceManager.GetString("MetaKeywordsLabel", resourceCulture);
            }
        }
        
        internal static string MetaTab {
            get {
                return ResourceManager.GetString("MetaTab", resourceCulture);
            }
        }
        
        internal static string MiscellaneousSettings {
            get {
                return ResourceManager.GetString("MiscellaneousSettings", resourceCulture);
            }
        }
        
        internal static string MustSignInToViewFullPost {
            get {
                return ResourceManager.GetString("MustSignInToViewFullPost", resourceCulture);
            }
        }
        
        internal static string NavigationSettings {
            get {
                return ResourceManager.GetString("NavigationSettings", resourceCulture);
            }
        }
        
        internal static string NewComment {
            get {
                return ResourceManager.GetString("NewComment", resourceCulture);
            }
        }
        
        internal static string NewPostOrDraft {
            get {
                return ResourceManager.GetString("NewPostOrDraft", resourceCulture);
            }
        }
        
        internal static string OdiogoFeedIDSetting {
            get {
                return ResourceManager.GetString("OdiogoFeedIDSetting", resourceCulture);
            }
        }
        
        internal static string OdiogoPodcastUrlSetting {
            get {
                return ResourceManager.GetString("OdiogoPodcastUrlSetting", resourceCulture);
            }
        }
        
        internal static string PageUrlInUseSAPLibErrorMessage {
            get {
                return ResourceManager.GetString("PageUrlInUseSAPLibErrorMessage", resourceCulture);
            }
        }
        
        internal static string ParseDateFailureMessage {
            get {
                return ResourceManager.GetString("ParseDateFailureMessage", resourceCulture);
            }
        }
        
        internal static string PodcastLink {
            get {
                return ResourceManager.GetString("PodcastLink", resourceCulture);
            }
        }
        
        internal static string PostAuthorFormat {
            get {
                return ResourceManager.GetString("PostAuthorFormat", resourceCulture);
            }
        }
        
        internal static string PostCategories {
            get {
                return ResourceManager.GetString("PostCategories", resourceCulture);
            }
        }
        
        internal static string PostList {
            get {
                return ResourceManager.GetString("PostList", resourceCulture);
            }
        }
        
        internal static string RelatedItemsToShow {
            get {
                return ResourceManager.GetString("RelatedItemsToShow", resourceCulture);
            }
        }
        
        internal static string RelatedPosts {
            get {
                return ResourceManager.GetString("RelatedPosts", resourceCulture);
            }
        }
        
        internal static string RequireApprovalForComments {
            get {
                return ResourceManager.GetString("RequireApprovalForComments", resourceCulture);
            }
        }
        
        internal static string RequireAuthenticationForComments {
            get {
                return ResourceManager.GetString("RequireAuthenticationForComments", resourceCulture);
            }
        }
        
        internal static string RestoreToEditorButton {
            get {
                return ResourceManager.GetString("RestoreToEditorButton", resourceCulture);
            }
        }
        
        internal static string RSSAddCommentsLink {
            get {
                return ResourceManager.GetString("RSSAddCommentsLink", resourceCulture);
            }
        }
        
        internal static string RSSAddSignature {
            get {
                return ResourceManager.GetString("RSSAddSignature", resourceCulture);
            }
        }
        
        internal static string SAPLibAddCategoriesLabel {
            get {
                return ResourceManager.GetString("SAPLibAddCategoriesLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibAddCategoryButton {
            get {
                return ResourceManager.GetString("SAPLibAddCategoryButton", resourceCulture);
            }
        }
        
        internal static string SAPLibAddCategoryButtonAccessKey {
            get {
                return ResourceManager.GetString("SAPLibAddCategoryButtonAccessKey", resourceCulture);
            }
        }
        
        internal static string SAPLibAddPostLabel {
            get {
                return ResourceManager.GetString("SAPLibAddPostLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisButtonImageUrlSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisButtonImageUrlSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisCustomBrandSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisCustomBrandSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisCustomLogoBackColorSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisCustomLogoBackColorSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisCustomLogoForeColorSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisCustomLogoForeColorSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisCustomLogoUrlSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisCustomLogoUrlSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisCustomOptionsSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisCustomOptionsSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisDotComUseMouseOverWidgetSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisDotComUseMouseOverWidgetSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisDotComUsernameSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisDotComUsernameSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisRssButtonImageUrlSetting {
            get {
                return ResourceManager.GetString("SAPLibAddThisRssButtonImageUrlSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAddThisSubscribeAltText {
            get {
                return ResourceManager.GetString("SAPLibAddThisSubscribeAltText", resourceCulture);
            }
        }
        
        internal static string SAPLibAdministration {
            get {
                return ResourceManager.GetString("SAPLibAdministration", resourceCulture);
            }
        }
        
        internal static string SAPLibAllowComments {
            get {
                return ResourceManager.GetString("SAPLibAllowComments", resourceCulture);
            }
        }
        
        internal static string SAPLibArchivesLabel {
            get {
                return ResourceManager.GetString("SAPLibArchivesLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibArchivesPrefixLabel {
            get {
                return ResourceManager.GetString("SAPLibArchivesPrefixLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibAuthorEmailSetting {
            get {
                return ResourceManager.GetString("SAPLibAuthorEmailSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibAuthorEmailSettingRegexWarning {
            get {
                return ResourceManager.GetString("SAPLibAuthorEmailSettingRegexWarning", resourceCulture);
            }
        }
        
        internal static string SAPLibAuthorSetting {
            get {
                return ResourceManager.GetString("SAPLibAuthorSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibBeginDateRequiredHelp {
            get {
                return ResourceManager.GetString("SAPLibBeginDateRequiredHelp", resourceCulture);
            }
        }
        
        internal static string SAPLibCategoriesLabel {
            get {
                return ResourceManager.GetString("SAPLibCategoriesLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCategoriesPrefixLabel {
            get {
                return ResourceManager.GetString("SAPLibCategoriesPrefixLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentCommentLabel {
            get {
                return ResourceManager.GetString("SAPLibCommentCommentLabel", resourceCulture);
            }
        }

        
        internal static string SAPLibCommentCountLabel {
            get {
                return ResourceManager.GetString("SAPLibCommentCountLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentForDaysDefault {
            get {
                return ResourceManager.GetString("SAPLibCommentForDaysDefault", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentPostCommentButton {
            get {
                return ResourceManager.GetString("SAPLibCommentPostCommentButton", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentPostCommentButtonAccessKey {
            get {
                return ResourceManager.GetString("SAPLibCommentPostCommentButtonAccessKey", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentRemeberMeLabel {
            get {
                return ResourceManager.GetString("SAPLibCommentRemeberMeLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentsClosedMessage {
            get {
                return ResourceManager.GetString("SAPLibCommentsClosedMessage", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentsNotAllowed {
            get {
                return ResourceManager.GetString("SAPLibCommentsNotAllowed", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentSolveQuestionMessage {
            get {
                return ResourceManager.GetString("SAPLibCommentSolveQuestionMessage", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentsUnlimited {
            get {
                return ResourceManager.GetString("SAPLibCommentsUnlimited", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentTitleLabel {
            get {
                return ResourceManager.GetString("SAPLibCommentTitleLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentUrlLabel {
            get {
                return ResourceManager.GetString("SAPLibCommentUrlLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCommentUserNameLabel {
            get {
                return ResourceManager.GetString("SAPLibCommentUserNameLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibCopyrightSetting {
            get {
                return ResourceManager.GetString("SAPLibCopyrightSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibDateTimeFormat {
            get {
                return ResourceManager.GetString("SAPLibDateTimeFormat", resourceCulture);
            }
        }
        
        internal static string SAPLibDeleteCategoryWarning {
            get {
                return ResourceManager.GetString("SAPLibDeleteCategoryWarning", resourceCulture);
            }
        }
        
        internal static string SAPLibDeleteCommentWarning {
            get {
                return ResourceManager.GetString("SAPLibDeleteCommentWarning", resourceCulture);
            }
        }
        
        internal static string SAPLibDeletePostWarning {
            get {
                return ResourceManager.GetString("SAPLibDeletePostWarning", resourceCulture);
            }
        }
        
        internal static string SAPLibDescriptionSetting {
            get {
                return ResourceManager.GetString("SAPLibDescriptionSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibDisableFeedSetting {
            get {
                return ResourceManager.GetString("SAPLibDisableFeedSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibDraftInstructions {
            get {
                return ResourceManager.GetString("SAPLibDraftInstructions", resourceCulture);
            }
        }
        
        internal static string SAPLibDraftsHeading {
            get {
                return ResourceManager.GetString("SAPLibDraftsHeading", resourceCulture);
            }
        }
        
        internal static string SAPLibDraftsLink {
            get {
                return ResourceManager.GetString("SAPLibDraftsLink", resourceCulture);
            }
        }
        
        internal static string SAPLibEditAllowedCommentsForDaysPrefix {
            get {
                return ResourceManager.GetString("SAPLibEditAllowedCommentsForDaysPrefix", resourceCulture);
            }
        }
        
        internal static string SAPLibEditCancelButton {
            get {
                return ResourceManager.GetString("SAPLibEditCancelButton", resourceCulture);
            }
        }
        
        internal static string SAPLibEditCancelButtonAccessKey {
            get {
                return ResourceManager.GetString("SAPLibEditCancelButtonAccessKey", resourceCulture);
            }
        }
        
        internal static string SAPLibEditCategoriesLabel {
            get {
                return ResourceManager.GetString("SAPLibEditCategoriesLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditCategoryLabel {
            get {
                return ResourceManager.GetString("SAPLibEditCategoryLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditCommentsDaysLabel {
            get {
                return ResourceManager.GetString("SAPLibEditCommentsDaysLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditDeleteButton {
            get {
                return ResourceManager.GetString("SAPLibEditDeleteButton", resourceCulture);
            }
        }
        
        internal static string SAPLibEditDeleteButtonAccessKey {
            get {
                return ResourceManager.GetString("SAPLibEditDeleteButtonAccessKey", resourceCulture);
            }
        }
        
        internal static string SAPLibEditDescriptionLabel {
            get {
                return ResourceManager.GetString("SAPLibEditDescriptionLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditEntryLabel {
            get {
                return ResourceManager.GetString("SAPLibEditEntryLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditEntryLink {
            get {
                return ResourceManager.GetString("SAPLibEditEntryLink", resourceCulture);
            }
        }
        
        internal static string SAPLibEditIncludeInFeedLabel {
            get {
                return ResourceManager.GetString("SAPLibEditIncludeInFeedLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditItemUrlLabel {
            get {
                return ResourceManager.GetString("SAPLibEditItemUrlLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditLocationLabel {
            get {
                return ResourceManager.GetString("SAPLibEditLocationLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditorHeightSetting {
            get {
                return ResourceManager.GetString("SAPLibEditorHeightSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibEditSelectedCategoriesLabel {
            get {
                return ResourceManager.GetString("SAPLibEditSelectedCategoriesLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditStartDateLabel {
            get {
                return ResourceManager.GetString("SAPLibEditStartDateLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditTitleLabel {
            get {
                return ResourceManager.GetString("SAPLibEditTitleLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibEditUpdateButton {
            get {
                return ResourceManager.GetString("SAPLibEditUpdateButton", resourceCulture);
            }
        }
        
        internal static string SAPLibEditUpdateButtonAccessKey {
            get {
                return ResourceManager.GetString("SAPLibEditUpdateButtonAccessKey", resourceCulture);
            }
        }
        
        internal static string SAPLibEnableVersioningSetting {
            get {
                return ResourceManager.GetString("SAPLibEnableVersioningSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibEntriesToShowSetting {
            get {
                return ResourceManager.GetString("SAPLibEntriesToShowSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibEntriesToShowSettingRegexWarning {
            get {
                return ResourceManager.GetString("SAPLibEntriesToShowSettingRegexWarning", resourceCulture);
            }
        }
        
        internal static string SAPLibEntryCountLabel {
            get {
                return ResourceManager.GetString("SAPLibEntryCountLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibExcerptLengthSetting {
            get {
                return ResourceManager.GetString("SAPLibExcerptLengthSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibExcerptSuffixSetting {
            get {
                return ResourceManager.GetString("SAPLibExcerptSuffixSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibFeatureName {
            get {
                return ResourceManager.GetString("SAPLibFeatureName", resourceCulture);
            }
        }
        
        internal static string SAPLibFeedbackLabel {
            get {
                return ResourceManager.GetString("SAPLibFeedbackLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibFeedburnerFeedUrl {
            get {
                return ResourceManager.GetString("SAPLibFeedburnerFeedUrl", resourceCulture);
            }
        }
        
        internal static string SAPLibHideAddThisButtonSetting {
            get {
                return ResourceManager.GetString("SAPLibHideAddThisButtonSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibModuleAddToGoogleLink {
            get {
                return ResourceManager.GetString("SAPLibModuleAddToGoogleLink", resourceCulture);
            }
        }
        
        internal static string SAPLibModuleAddToMyMSNLink {
            get {
                return ResourceManager.GetString("SAPLibModuleAddToMyMSNLink", resourceCulture);
            }
        }
        
        internal static string SAPLibModuleAddToMyYahooLink {
            get {
                return ResourceManager.GetString("SAPLibModuleAddToMyYahooLink", resourceCulture);
            }
        }
        
        internal static string SAPLibModuleAddToWindowsLiveLink {
            get {
                return ResourceManager.GetString("SAPLibModuleAddToWindowsLiveLink", resourceCulture);
            }
        }
        
        internal static string SAPLibMoreLinkText {
            get {
                return ResourceManager.GetString("SAPLibMoreLinkText", resourceCulture);
            }
        }
        
        internal static string SAPLibNavigationOnRightSetting {
            get {
                return ResourceManager.GetString("SAPLibNavigationOnRightSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibNextPostLink {
            get {
                return ResourceManager.GetString("SAPLibNextPostLink", resourceCulture);
            }
        }
        
        internal static string SAPLibPreviousPostLink {
            get {
                return ResourceManager.GetString("SAPLibPreviousPostLink", resourceCulture);
            }
        }
        
        internal static string SAPLibRSSCacheTimeSetting {
            get {
                return ResourceManager.GetString("SAPLibRSSCacheTimeSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibRSSCacheTimeSettingRegexWarning {
            get {
                return ResourceManager.GetString("SAPLibRSSCacheTimeSettingRegexWarning", resourceCulture);
            }
        }
        
        internal static string SAPLibRSSLinkTitle {
            get {
                return ResourceManager.GetString("SAPLibRSSLinkTitle", resourceCulture);
            }
        }
        
        internal static string SAPLibSearchName {
            get {
                return ResourceManager.GetString("SAPLibSearchName", resourceCulture);
            }
        }
        
        internal static string SAPLibShowAddFeedLinksSetting {
            get {
                return ResourceManager.GetString("SAPLibShowAddFeedLinksSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowArchiveSetting {
            get {
                return ResourceManager.GetString("SAPLibShowArchiveSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowCalendarSetting {
            get {
                return ResourceManager.GetString("SAPLibShowCalendarSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowCategoriesSetting {
            get {
                return ResourceManager.GetString("SAPLibShowCategoriesSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowFeedLinksSetting {
            get {
                return ResourceManager.GetString("SAPLibShowFeedLinksSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowPagerInListSetting {
            get {
                return ResourceManager.GetString("SAPLibShowPagerInListSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowStatisticsSetting {
            get {
                return ResourceManager.GetString("SAPLibShowStatisticsSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibShowTitleOnlySetting {
            get {
                return ResourceManager.GetString("SAPLibShowTitleOnlySetting", resourceCulture);
            }
        }
        
        internal static string SAPLibStatisticsLabel {
            get {
                return ResourceManager.GetString("SAPLibStatisticsLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibToBePublishedLabel {
            get {
                return ResourceManager.GetString("SAPLibToBePublishedLabel", resourceCulture);
            }
        }
        
        internal static string SAPLibUrlConflictWithPhysicalPageError {
            get {
                return ResourceManager.GetString("SAPLibUrlConflictWithPhysicalPageError", resourceCulture);
            }
        }
        
        internal static string SAPLibUseCommentSpamBlocker {
            get {
                return ResourceManager.GetString("SAPLibUseCommentSpamBlocker", resourceCulture);
            }
        }
        
        internal static string SAPLibUseExcerptSetting {
            get {
                return ResourceManager.GetString("SAPLibUseExcerptSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibUseLinkForHeading {
            get {
                return ResourceManager.GetString("SAPLibUseLinkForHeading", resourceCulture);
            }
        }
        
        internal static string SAPLibUseTagCloudForCategoriesSetting {
            get {
                return ResourceManager.GetString("SAPLibUseTagCloudForCategoriesSetting", resourceCulture);
            }
        }
        
        internal static string SAPLibVersionPageSizeSetting {
            get {
                return ResourceManager.GetString("SAPLibVersionPageSizeSetting", resourceCulture);
            }
        }
        
        internal static string SaveAndPreviewButton {
            get {
                return ResourceManager.GetString("SaveAndPreviewButton", resourceCulture);
            }
        }
        
        internal static string ShowAuthorAvatar {
            get {
                return ResourceManager.GetString("ShowAuthorAvatar", resourceCulture);
            }
        }
        
        internal static string ShowAuthorBio {
            get {
                return ResourceManager.GetString("ShowAuthorBio", resourceCulture);
            }
        }
        
        internal static string ShowAuthorPhoto {
            get {
                return ResourceManager.GetString("ShowAuthorPhoto", resourceCulture);
            }
        }
        
        internal static string ShowBlogSearchBox {
            get {
                return ResourceManager.GetString("ShowBlogSearchBox", resourceCulture);
            }
        }
        
        internal static string ShowNextPreviousLinks {
            get {
                return ResourceManager.GetString("ShowNextPreviousLinks", resourceCulture);
            }
        }
        
        internal static string ShowPageLeftContentSetting {
            get {
                return ResourceManager.GetString("ShowPageLeftContentSetting", resourceCulture);
            }
        }
        
        internal static string ShowPageRightContentSetting {
            get {
                return ResourceManager.GetString("ShowPageRightContentSetting", resourceCulture);
            }
        }
        
        internal static string ShowPlusOneButton {
            get {
                return ResourceManager.GetString("ShowPlusOneButton", resourceCulture);
            }
        }
        
        internal static string ShowPostAuthorSetting {
            get {
                return ResourceManager.GetString("ShowPostAuthorSetting", resourceCulture);
            }
        }
        
        internal static string ShowTweetThisLink {
            get {
                return ResourceManager.GetString("ShowTweetThisLink", resourceCulture);
            }
        }
        
        internal static string SidebarSettings {
            get {
                return ResourceManager.GetString("SidebarSettings", resourceCulture);
            }
        }
        
        internal static string SocialSettings {
            get {
                return ResourceManager.GetString("SocialSettings", resourceCulture);
            }
        }
        
        internal static string SortCommentsDescending {
            get {
                return ResourceManager.GetString("SortCommentsDescending", resourceCulture);
            }
        }
        
        internal static string SubTitle {
            get {
                return ResourceManager.GetString("SubTitle", resourceCulture);
            }
        }
        
        internal static string TitleRequiredWarning {
            get {
                return ResourceManager.GetString("TitleRequiredWarning", resourceCulture);
            }
        }
        
        internal static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }
        
        internal static string UpperSidebar {
            get {
                return ResourceManager.GetString("UpperSidebar", resourceCulture);
            }
        }
        
        internal static string UseBingMap {
            get {
                return ResourceManager.GetString("UseBingMap", resourceCulture);
            }
        }
        
        internal static string UseExcerptInFeedSetting {
            get {
                return ResourceManager.GetString("UseExcerptInFeedSetting", resourceCulture);
            }
        }
        
        internal static string UseFacebookLikeButton {
            get {
                return ResourceManager.GetString("UseFacebookLikeButton", resourceCulture);
            }
        }
        
        internal static string VersionAsOfHeadingFormat {
            get {
                return ResourceManager.GetString("VersionAsOfHeadingFormat", resourceCulture);
            }
        }
        
        internal static string VersionHistory {
            get {
                return ResourceManager.GetString("VersionHistory", resourceCulture);
            }
        }
        
        internal static string WebSiteUrlRegexWarning {
            get {
                return ResourceManager.GetString("WebSiteUrlRegexWarning", resourceCulture);
            }
        }
    }
}
