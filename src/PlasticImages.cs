/*
 * Builds and caches the images and icons that the Avalonia UI shows. Named images come from
 * LoadedImages through the Name enum, and window and tray icons come from LoadedIcons by file
 * name. Status icons for files, folders, workspaces and branches are made by layering an overlay
 * image onto a base icon with CreateOverlay, which returns a DrawingImage. Each overlay kind has
 * its own static dictionary, so a given base icon is composited once per kind and the same
 * composite is returned after that. The product whose window and About images are used is picked
 * from the current process name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using Avalonia.Controls;
using Avalonia.Media;

using Codice.Client.Common;
using Codice.LogWrapper;
using Codice.Utils;

using Avalonia;

using AppUiFramework.Theme;

namespace AppUiFramework
{
    /// <summary>
    /// All state lives in static fields that are filled on first use and never cleared in this
    /// class, so cached composites last for the life of the process.
    /// </summary>
    public static class PlasticImages
    {
        /// <summary>
        /// The GetImage extension methods pass each member's name, converted with ToString, as the
        /// string given to LoadedImages, so renaming a member changes which image is requested.
        /// </summary>
        public enum Name
        {
            None,

            // Main Menu
            MainMenuItems,
            MainMenuPendingChanges,
            MainMenuBranchExplorer,
            MainMenuChangesets,
            MainMenuBranches,
            MainMenuTags,
            MainMenuAttributes,
            MainMenuCodeReview,
            MainMenuSync,
            MainMenuSyncNotify,
            MainMenuMerge,

            ButtonHelp,

            IconBranch,
            IconChangeset,
            IconCheck,
            IconCancel,
            IconCodeReview,
            IconMergeRequestDraft,
            IconMergeRequestOpen,
            IconMergeRequestClosed,
            IconMergeRequestMerged,
            IconRefresh,
            IconShelve,
            IconShelveEmptyState,
            IconLocksEmptyState,
            IconUploadFolder,
            IconDownloadFolder,
            IconWorkspace,
            IconDynamicWorkspace,
            IconInformation,
            IconError,
            IconWarning,
            IconQuestion,
            IconComment,
            IconServer,
            IconCloud,
            IconUnityOrganization,

            UnityCloudDriveLogo,

            IconDeletedRepository,
            IconRepository,

            DiffEmptyState,
            IconMergeLink,
            ButtonRestorediff,
            ButtonRemoveDiff,
            IconAttribute,
            IconTag,
            ButtonChevronLeft,
            ButtonChevronRight,
            ButtonChevronUp,
            ButtonChevronDown,
            ButtonSidebarCollapse,
            ButtonSidebarExpand,
            FilterButtonChevronDown,

            MainMenuAbout,
            MainMenuPreferences,
            IconAbout,
            IconAdded,
            IconMergeCategory,
            IconMergeConflict,
            IconChanged,
            IconFsChanged,
            IconDeleted,
            IconMerged,
            IconMoved,
            IconFolder,
            IconFile,
            IconChangelist,
            ButtonSSOSignInSSO,
            ButtonSSOSignInUnity,
            ButtonSSOSignInGoogle,
            ButtonSSOSignInEmail,
            IconOwner,
            IconGroup,
            IconUser,
            CodeReviewEmptyChanges,
            CodeReviewEmptyQuestions,
            CodeReviewAddComment,
            CodeReviewNoComments,
            CodeReviewSelectComment,
            ButtonCopyToClipboard,
            IconInclusionRule,
            IconExclusionRule,
            ButtonClose,
            ButtonEdit,
            ButtonHome,
            ButtonHomeBranchExplorerChangeset,
            ButtonPlus,
            ButtonMinus,
            ButtonLink,
            IconOptionsWheel,
            PreferencesDiffAndMerge,
            PreferencesDiffTools,
            PreferencesMergeTools,
            PreferencesComments,
            PreferencesShelve,
            PreferencesOtherOptions,
            PreferencesUserProfileOptions,
            PreferencesDynamicWorkspace,
            PreferencesIssueTrackers,
            PreferencesCodeEditor,
            IconRepoSource,
            IconRepoDestination,
            IconLoading,
            IconUpToDate,
            IconOutgoing,
            IconIncoming,
            IconExcludedBranches,
            ButtonArrowUp,
            ButtonArrowDown,
            ButtonForward,
            ButtonBack,
            IconIncomingNotification,
            IconIncomingConflicts,
            IconStatusBarInfo,
            IconStatusBarSuccess,
            IconStatusBarWarning,
            IconStatusBarError,
            IconDelete,
            IconDownload,
            IconDownloadCircle,
            IconUnityVCS,
            IconEdit,
            IconOptions,
            IconOpen,

            IconEmptyOrganizationLight,
            IconEmptyOrganizationDark,

            ButtonManageAccounts,
            IconAvatarAdmin,
            IconAdd,

            IconEmptyRepositoryLight,
            IconEmptyRepositoryDark,

            IconVfsStatusCached,
            IconVfsStatusNotCached,
            ButtonArrowLeft,
            IconNoFilesAndDirectories,
            IconRecentComments,
            IconReset,

            IconMergeAdded,
            IconMergeDeleted,
            IconMergeMoved,
            IconMergeChanged,
            IconMergeUnchanged,
            IconUnchanged,
            IconRenamed,

            SemanticBorder,
            IconMultiFileDiffNotification,
            IconRefactorGroup,

            ButtonFindInFiles,
            IconZoomIn,
            IconZoomOut,
            IconFillWidth,
            IconOriginalSize,

            IconLabelsAttributesEmptyState,
            IconEmptyState,
            IconCodeReviewsEmptyState,
            IconPendingChangesEmptyState,
            IconSyncViewEmptyState,
            IconLocked,
            IconLockRetained,
            IconPurged,
            IconOverride,
            IconUnderReview,
            IconReworkRequired,
            IconReviewed,
            IconReviewDescriptionEmptyState,
            IconEmptyReviewDescriptionDark,
            IconReviewersEmptyState,
            ButtonOverview,
            ButtonReviewChanges,
            IconFavorite,
            IconCalendar,
            ButtonCheckSmall,
            ButtonCloseSmall,

            IconList,
            IconTree,

            IconEmptyWorkspaceLight,
            IconEmptyWorkspaceDark,
            IconUnityProject,
            IconShow,
            IconHide
        }

        /// <summary>
        /// Builds the folder icon with the not-on-disk overlay on the first call and stores it in
        /// mUnsolvedDirectoryIcon, so later calls return that same image. It does not use
        /// mNotOnDiskIconsCache, so GetNotOnDiskDirectoryIcon makes its own composite from the same
        /// two layers.
        /// </summary>
        public static Avalonia.Media.IImage GetUnsolvedDirectoryIcon()
        {
            if (mUnsolvedDirectoryIcon == null)
            {
                mUnsolvedDirectoryIcon = CreateOverlay(GetDirectoryIcon(),
                    GetOverlayImage(Overlay.NotOnDisk),
                    ContentAlignment.BottomRight);
            }

            return mUnsolvedDirectoryIcon;
        }

        /// <summary>
        /// Uses the same lazy pattern with the ok overlay. The result is kept in
        /// mSolvedDirectoryIcon, apart from the mOkIconsCache that GetOkIcon uses.
        /// </summary>
        public static Avalonia.Media.IImage GetSolvedDirectoryIcon()
        {
            if (mSolvedDirectoryIcon == null)
            {
                mSolvedDirectoryIcon = CreateOverlay(GetDirectoryIcon(),
                    GetOverlayImage(Overlay.Ok),
                    ContentAlignment.BottomRight);
            }

            return mSolvedDirectoryIcon;
        }

        /// <summary>
        /// Picks the dynamic or regular workspace glyph, tinted with colorName. For the current
        /// workspace it also adds the current overlay through mCurrentIconsCache. Example:
        /// isCurrentWorkspace true and isDynamicWorkspace false give IconWorkspace with the
        /// overlay, while both false give the plain IconWorkspace image.
        /// </summary>
        public static Avalonia.Media.IImage GetWorkspaceIcon(
            bool isCurrentWorkspace = false,
            bool isDynamicWorkspace = false,
            ThemeBrushes.Name colorName = ThemeBrushes.Name.IconPrimaryBrush)
        {
            if (isCurrentWorkspace)
            {
                // The cache is keyed by the tinted glyph, so a hit needs GetImage to return the
                // same image object for the same name and color.
                return isDynamicWorkspace ?
                    GetCurrentIcon(PlasticImages.Name.IconDynamicWorkspace.GetImage(colorName)) :
                    GetCurrentIcon(PlasticImages.Name.IconWorkspace.GetImage(colorName));
            }

            return isDynamicWorkspace ? PlasticImages.Name.IconDynamicWorkspace.GetImage(colorName)
                                      : PlasticImages.Name.IconWorkspace.GetImage(colorName);
        }

        /// <summary>
        /// Each directory helper below starts from the IconFolder image and differs only in which
        /// overlay cache it goes through.
        /// </summary>
        public static Avalonia.Media.IImage GetControlledDirectoryIcon()
        {
            return GetControlledIcon(GetDirectoryIcon());
        }

        public static Avalonia.Media.IImage GetDeletedDirectoryIcon()
        {
            return GetDeletedIcon(GetDirectoryIcon());
        }

        public static Avalonia.Media.IImage GetIgnoredDirectoryIcon()
        {
            return GetIgnoredIcon(GetDirectoryIcon());
        }

        public static Avalonia.Media.IImage GetCheckedOutDirectoryIcon()
        {
            return GetCheckedOutIcon(GetDirectoryIcon());
        }

        public static Avalonia.Media.IImage GetBrowseRepositoryDirectoryIcon()
        {
            return GetBrowseRepositoryIcon(GetDirectoryIcon());
        }

        public static Avalonia.Media.IImage GetNotOnDiskDirectoryIcon()
        {
            return GetNotOnDiskIcon(GetDirectoryIcon());
        }

        /// <summary>
        /// Each file helper below gets its base icon per extension from GetFileIcon, so paths with
        /// the same extension share one composite per state. Example: two .txt paths get the same
        /// changed-file icon.
        /// </summary>
        public static Avalonia.Media.IImage GetControlledFileIcon(string path)
        {
            return GetControlledIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetDeletedFileIcon(string path)
        {
            return GetDeletedIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetIgnoredFileIcon(string path)
        {
            return GetIgnoredIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetCheckedOutFileIcon(string path)
        {
            return GetCheckedOutIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetOutOfDateFileIcon(string path)
        {
            return GetOutOfDateIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetChangedFileIcon(string path)
        {
            return GetChangedIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetBrowseRepositoryFileIcon(string path)
        {
            return GetBrowseRepositoryIcon(GetFileIcon(path));
        }

        public static Avalonia.Media.IImage GetNotOnDiskFileIcon(string path)
        {
            return GetNotOnDiskIcon(GetFileIcon(path));
        }

        /// <summary>
        /// This icon is not cached, so each call composes a new image. The warning glyph goes
        /// bottom-left at 0.6 times the width-matching scale. Example: a 16 by 16 branch and a 16
        /// by 16 warning give scale 1 × 0.6 = 0.6, which draws a 9.6 by 9.6 overlay at x 0, y 16 −
        /// 9.6 = 6.4.
        /// </summary>
        public static Avalonia.Media.IImage GetWarningBranchIcon(ThemeBrushes.Name colorName)
        {
            return CreateOverlay(
                PlasticImages.Name.IconBranch.GetImage(colorName),
                PlasticImages.Name.IconWarning.GetImage(colorName),
                ContentAlignment.BottomLeft,
                0.6);
        }

        public static Avalonia.Controls.WindowIcon GetApplicationWindowIcon()
        {
            // The process is looked up on every call. Its name decides the product.
            var app = GetAppFromProcess(Process.GetCurrentProcess());

            switch (app)
            {
                case App.Plastic: return GetUnityVCSWindowIcon();
                case App.Gluon: return GetGluonWindowIcon();
                case App.CloudDrive: return GetCloudDriveWindowIcon();
            }

            // Reached for App.None, so unknown process names get the Unity VCS icon, the same as
            // the Plastic case.
            return GetUnityVCSWindowIcon();
        }

        public static Avalonia.Controls.WindowIcon GetCloudDriveWindowIcon()
        {
            return LoadedIcons.GetIcon(CLOUD_DRIVE_ICON_FILE);
        }

        /// <summary>
        /// Picks the tray file name from the state flags. The {0} slot in that name is then filled
        /// with the macOS suffix on a Mac, or removed on other platforms. Example: a running
        /// operation on a Mac gives unityclouddriveoprunningtray-osx.ico.
        /// </summary>
        public static Avalonia.Controls.WindowIcon GetCloudDriveTrayIcon(
            bool isOperationRunning,
            bool isUpgradeAvailable,
            bool isTrayAppEnabled = true)
        {
            string icon = GetCloudDriveTrayIconName(
                isOperationRunning, isUpgradeAvailable, isTrayAppEnabled);

            icon = string.Format(icon, PlatformIdentifier.IsMac()
                ? OSX_ICON_EXTENSION : string.Empty);

            return LoadedIcons.GetIcon(icon);
        }

        public static Avalonia.Media.IImage GetDirectoryIcon()
        {
            return PlasticImages.Name.IconFolder.GetImage();
        }

        /// <summary>
        /// Caches by extension, not by full path, so the system lookup runs once per extension.
        /// Keys use the default string comparer, which is case-sensitive, so .TXT and .txt get
        /// separate entries.
        /// </summary>
        public static Avalonia.Media.IImage GetFileIcon(string path)
        {
            string extension = System.IO.Path.GetExtension(path);

            if (PlasticImages.mFileIconsCache.TryGetValue(extension, out IImage result))
                return result;

            // The bool return value is ignored. Only whether result ends up null decides the
            // fallback below.
            SystemImagesProvider.TryGetFileImage(path, out result);

            // The generic file image is stored as the cache entry too, so an extension whose
            // lookup failed is not looked up again.
            if (result == null)
                result = PlasticImages.Name.IconFile.GetImage();

            // Add throws on a duplicate key. It is reached only after the TryGetValue above has
            // missed.
            PlasticImages.mFileIconsCache.Add(extension, result);

            return result;
        }

        /// <summary>
        /// Passes the member name and a theme brush name to LoadedImages for a tinted image.
        /// </summary>
        public static Avalonia.Media.IImage GetImage(
            this AppUiFramework.PlasticImages.Name name,
            ThemeBrushes.Name colorName)
        {
            return LoadedImages.GetImage(name.ToString(), colorName);
        }

        public static Avalonia.Media.IImage GetImage(
            this AppUiFramework.PlasticImages.Name name, Avalonia.Media.Color color)
        {
            return LoadedImages.GetImage(name.ToString(), color);
        }

        /// <summary>
        /// Untinted overload. It gives the folder and generic file base icons in this class.
        /// </summary>
        public static Avalonia.Media.IImage GetImage(
            this AppUiFramework.PlasticImages.Name name)
        {
            return LoadedImages.GetImage(name.ToString());
        }

        /// <summary>
        /// The theme is read on every call and nothing is cached here. After a theme switch the
        /// next call therefore requests the light or dark name for the theme current at that
        /// moment.
        /// </summary>
        public static Avalonia.Media.IImage GetAboutIcon()
        {
            App app = GetAppFromProcess(Process.GetCurrentProcess());
            bool isLightTheme = AppTheme.CurrentTheme == AppTheme.Name.Light;

            switch (app)
            {
                case App.Plastic: return GetUnityVCSAboutIcon(isLightTheme);
                case App.Gluon: return GetGluonAboutIcon(isLightTheme);
                case App.CloudDrive: return GetCloudDriveAboutIcon(isLightTheme);
            }

            // Unknown process names fall back to the Unity VCS About images.
            return GetUnityVCSAboutIcon(isLightTheme);
        }

        public static Avalonia.Media.IImage GetUnityVCSLogo()
        {
            return LoadedImages.GetImage(UNITY_VCS_LOGO);
        }

        /// <summary>
        /// Caches one semi-transparent copy per source image in mSemiTransparentIcon. The opacity
        /// brush is read only when the entry is first built, so the cached copy keeps that brush.
        /// </summary>
        public static Avalonia.Media.IImage GetSemiTransparentIcon(
            Avalonia.Media.IImage sourceIcon)
        {
            IImage result;

            if (PlasticImages.mSemiTransparentIcon.TryGetValue(sourceIcon, out result))
                return result;

            result = CreateSemiTransparentIcon(sourceIcon);

            // Add throws on a duplicate key. It is reached only after the lookup above has missed.
            PlasticImages.mSemiTransparentIcon.Add(sourceIcon, result);

            return result;
        }

        /// <summary>
        /// The public overlay helpers from here on use the same per-kind caching as the private
        /// ones further down.
        /// </summary>
        public static Avalonia.Media.IImage GetNotOnDiskIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mNotOnDiskIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.NotOnDisk));
        }

        public static Avalonia.Media.IImage GetCurrentBottomRightIcon(
            Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mCurrentBottomRightIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.CurrentBottomRight));
        }

        public static Avalonia.Media.IImage GetOkIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mOkIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Ok));
        }

        /// <summary>
        /// Takes one of the Overlay name constants. Callers pass its result as an argument, so the
        /// overlay is fetched on every call even when the target cache already holds the composite.
        /// </summary>
        public static Avalonia.Media.IImage GetOverlayImage(string imageName)
        {
            return LoadedImages.GetOverlay(imageName);
        }

        public static Avalonia.Media.IImage GetPendingChangesOverlayIcon(
            Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mPendingChangesIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.PendingChanges));
        }

        /// <summary>
        /// Chooses the light or dark About image name from the flag the caller read off the current
        /// theme.
        /// </summary>
        static IImage GetUnityVCSAboutIcon(bool isLightTheme)
        {
            return LoadedImages.GetImage(
                isLightTheme ? UNITY_VCS_ABOUT_IMAGE_LIGHT : UNITY_VCS_ABOUT_IMAGE_DARK);
        }

        static Avalonia.Controls.WindowIcon GetGluonWindowIcon()
        {
            return LoadedIcons.GetIcon(GLUON_ICON_FILE);
        }

        static Avalonia.Controls.WindowIcon GetUnityVCSWindowIcon()
        {
            return LoadedIcons.GetIcon(UNITY_VCS_ICON_FILE);
        }

        static Avalonia.Media.IImage GetGluonAboutIcon(bool isLightTheme)
        {
            return LoadedImages.GetImage(
                isLightTheme ? GLUON_ABOUT_IMAGE_LIGHT : GLUON_ABOUT_IMAGE_DARK);
        }

        /// <summary>
        /// Adds the xlink overlay and caches the composite per source icon in mXlinkIconsCache.
        /// </summary>
        public static Avalonia.Media.IImage GetXlinkIcon(
            Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mXlinkIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Xlink));
        }

        static Avalonia.Media.IImage GetCloudDriveAboutIcon(bool isLightTheme)
        {
            return LoadedImages.GetImage(isLightTheme
                ? CLOUD_DRIVE_ABOUT_IMAGE_LIGHT
                : CLOUD_DRIVE_ABOUT_IMAGE_DARK);
        }

        /// <summary>
        /// The private state helpers below each pair one cache dictionary with one Overlay
        /// constant. Keep that pairing, because a cache hit ignores the overlay argument.
        /// </summary>
        static Avalonia.Media.IImage GetControlledIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mControlledIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Controlled));
        }

        static Avalonia.Media.IImage GetDeletedIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mDeletedIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Deleted));
        }

        static Avalonia.Media.IImage GetIgnoredIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mIgnoredIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Ignored));
        }

        static Avalonia.Media.IImage GetCheckedOutIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mCheckedOutIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Checkout));
        }

        static Avalonia.Media.IImage GetOutOfDateIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mOutOfDateIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.OutOfDate));
        }

        static Avalonia.Media.IImage GetChangedIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mChangedIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.Changed));
        }

        static Avalonia.Media.IImage GetBrowseRepositoryIcon(
            Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mBrowseRepositoryIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.BrowseRepository));
        }

        /// <summary>
        /// Uses the currenttopright overlay. GetOverlayIconFromDictionary still passes BottomRight
        /// alignment, and the overlay is scaled to the background width, so the final position
        /// depends on both image sizes.
        /// </summary>
        static Avalonia.Media.IImage GetCurrentIcon(Avalonia.Media.IImage sourceIcon)
        {
            return GetOverlayIconFromDictionary(
                PlasticImages.mCurrentIconsCache,
                sourceIcon,
                GetOverlayImage(Overlay.CurrentTopRight));
        }

        /// <summary>
        /// Looks up the composite for sourceImage in the dictionary of one overlay kind and builds
        /// it with BottomRight alignment on a miss. On a hit the stored composite is returned
        /// unchanged even if a different overlay is passed. sourceImage must not be null, because
        /// dictionary keys cannot be null.
        /// </summary>
        static Avalonia.Media.IImage GetOverlayIconFromDictionary(
            Dictionary<IImage, IImage> dictionary,
            Avalonia.Media.IImage sourceImage,
            Avalonia.Media.IImage overlay)
        {
            IImage result;

            if (!dictionary.TryGetValue(sourceImage, out result))
            {
                result = CreateOverlay(
                    sourceImage, overlay, ContentAlignment.BottomRight);

                dictionary.Add(sourceImage, result);
            }

            return result;
        }

        /// <summary>
        /// Stacks the overlay over the background in one DrawingGroup and wraps it in a
        /// DrawingImage. The background is drawn at its own size from the origin. The overlay is
        /// first scaled so its width matches the background and then multiplied by scale.
        /// </summary>
        static Avalonia.Media.IImage CreateOverlay(
            Avalonia.Media.IImage background,
            Avalonia.Media.IImage overlay,
            ContentAlignment alignment = ContentAlignment.BottomRight,
            double scale = 1)
        {
            // Skips composing when the overlay has zero width and height and returns the
            // background object itself. This also keeps CalculateOverlayScale from dividing by
            // that zero width.
            if (overlay.Size == default(Avalonia.Size))
                return background;

            DrawingGroup drawingGroup = new DrawingGroup();

            ImageDrawing imageDrawing = new ImageDrawing();
            imageDrawing.Rect = new Rect(0, 0, background.Size.Width, background.Size.Height);
            imageDrawing.ImageSource = background;

            // Drawing group children paint in insertion order, so the background must be added
            // before the overlay for the overlay to appear on top.
            drawingGroup.Children.Add(imageDrawing);

            imageDrawing = new ImageDrawing();

            // Example: a 16 by 16 background, a 32 by 32 overlay and scale 1 give the factor 16 /
            // 32 = 0.5. The overlay is then drawn 16 by 16 at x 16 − 16 = 0, y 0 for BottomRight,
            // covering the whole background.
            scale *= CalculateOverlayScale(background, overlay);

            // Width and height use the same scale, so the overlay keeps its aspect ratio. An
            // overlay taller than the background after scaling gets a negative y offset.
            imageDrawing.Rect = new Rect(
                GetOverlayXPosition(background.Size.Width,
                    overlay.Size.Width, scale, alignment),
                GetOverlayYPosition(background.Size.Height,
                    overlay.Size.Height, scale, alignment),
                scale * overlay.Size.Width,
                scale * overlay.Size.Height);

            imageDrawing.ImageSource = overlay;

            drawingGroup.Children.Add(imageDrawing);

            // The DrawingImage takes its size from the drawing bounds, here the background
            // rectangle unless the overlay reaches outside it.
            DrawingImage drawingImage = new DrawingImage();
            drawingImage.Drawing = drawingGroup;

            return drawingImage;
        }

        /// <summary>
        /// Horizontal offset of the scaled overlay. The left column gives 0, and the center column
        /// splits the spare width. Any other value, including the right column, lines up the
        /// overlay's right edge with the background's. Example: width 16, overlay 8 and scale 0.5
        /// give 16 − 4 = 12 for the right column.
        /// </summary>
        static double GetOverlayXPosition(
            double backgroundWidth,
            double overlayWidth,
            double scale,
            ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return 0.0d;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    // Example: width 16, overlay 8 and scale 1 give (16 − 8) / 2 = 4.
                    return (backgroundWidth - (scale * overlayWidth)) / 2;
                default:
                    return backgroundWidth - (scale * overlayWidth);
            }
        }

        /// <summary>
        /// Vertical offset, built the same way. The top row gives 0, the middle row is centered,
        /// and any other value, meaning the bottom row, lines up the bottom edges. Example:
        /// MiddleLeft with height 20, overlay 10 and scale 1 gives (20 − 10) / 2 = 5.
        /// </summary>
        static double GetOverlayYPosition(
            double backgroundHeight,
            double overlayHeight,
            double scale,
            ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return 0.0d;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return (backgroundHeight - (scale * overlayHeight)) / 2;
                default:
                    return backgroundHeight - (scale * overlayHeight);
            }
        }

        /// <summary>
        /// Draws the source at its own size in a group masked by the theme brush. The brush's alpha
        /// sets how much of the icon shows through. This method does no caching itself;
        /// GetSemiTransparentIcon caches its result.
        /// </summary>
        static Avalonia.Media.IImage CreateSemiTransparentIcon(
            Avalonia.Media.IImage sourceIcon)
        {
            DrawingGroup drawingGroup = new DrawingGroup();

            ImageDrawing imageDrawing = new ImageDrawing();
            imageDrawing.Rect = new Rect(0, 0, sourceIcon.Size.Width, sourceIcon.Size.Height);
            imageDrawing.ImageSource = sourceIcon;

            drawingGroup.Children.Add(imageDrawing);

            drawingGroup.OpacityMask = ThemeBrushes.GetBrush(ThemeBrushes.Name.SemiTransparentIconOpacityBrush);

            DrawingImage drawingImage = new DrawingImage();
            drawingImage.Drawing = drawingGroup;

            return drawingImage;
        }

        /// <summary>
        /// Returns the ratio that makes the overlay exactly as wide as the background. Only widths
        /// are compared, and CreateOverlay applies the same ratio to the height. Example: widths 16
        /// and 8 give 2, so an 8-wide overlay is drawn 16 wide.
        /// </summary>
        static double CalculateOverlayScale(
            Avalonia.Media.IImage background, Avalonia.Media.IImage overlay)
        {
            // With equal widths the division is skipped and the overlay is drawn at its own size.
            if (background.Size.Width == overlay.Size.Width)
                return 1;

            return background.Size.Width / overlay.Size.Width;
        }

        /// <summary>
        /// Checks substrings of the process name in a fixed order with string.Contains, which is
        /// ordinal and case-sensitive. A name containing both plastic and gluon counts as Plastic.
        /// A name such as Plastic with a capital letter matches nothing and gives None.
        /// </summary>
        static App GetAppFromProcess(Process process)
        {
            if (process.ProcessName.Contains("plastic"))
                return App.Plastic;

            if (process.ProcessName.Contains("gluon"))
                return App.Gluon;

            if (process.ProcessName.Contains("clouddrive"))
                return App.CloudDrive;

            return App.None;
        }

        /// <summary>
        /// Order of precedence: a running operation wins over everything, then a disabled tray app,
        /// then an available upgrade. Example: running false, enabled false and upgrade true give
        /// the disabled icon, not the upgrade one.
        /// </summary>
        static string GetCloudDriveTrayIconName(
            bool isOperationRunning, bool isUpgradeAvailable, bool isTrayAppEnabled)
        {
            if (isOperationRunning)
                return CLOUD_DRIVE_TRAY_OP_RUNNING_ICON_FILE;

            if (!isTrayAppEnabled)
                return CLOUD_DRIVE_TRAY_DISABLED_ICON_FILE;

            return isUpgradeAvailable ?
                CLOUD_DRIVE_TRAY_UPGRADE_ICON_FILE :
                CLOUD_DRIVE_TRAY_ICON_FILE;
        }

        /// <summary>
        /// Set lazily by GetUnsolvedDirectoryIcon and GetSolvedDirectoryIcon. Null means not built
        /// yet.
        /// </summary>
        static IImage mUnsolvedDirectoryIcon;
        static IImage mSolvedDirectoryIcon;

        /// <summary>
        /// Keyed by the value Path.GetExtension returns, which includes the leading dot, for
        /// example .cs.
        /// </summary>
        static Dictionary<string, IImage> mFileIconsCache =
            new Dictionary<string, IImage>();

        /// <summary>
        /// Each dictionary below maps a base icon to its composite for a single overlay kind or for
        /// the semi-transparent copy. Entries are added on demand, and no dictionary shares entries
        /// with another.
        /// </summary>
        static Dictionary<IImage, IImage> mSemiTransparentIcon =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mControlledIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mDeletedIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mIgnoredIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mCheckedOutIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mOutOfDateIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mChangedIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mBrowseRepositoryIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mNotOnDiskIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mOkIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mXlinkIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mCurrentIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mCurrentBottomRightIconsCache =
            new Dictionary<IImage, IImage>();
        static Dictionary<IImage, IImage> mPendingChangesIconsCache =
            new Dictionary<IImage, IImage>();

        /// <summary>
        /// Overlay names given to GetOverlayImage, which passes them on to LoadedImages.GetOverlay.
        /// </summary>
        static class Overlay
        {
            internal const string Controlled = "controlled";
            internal const string Deleted = "deleted";
            internal const string Ignored = "ignored";
            internal const string Checkout = "checkout";
            internal const string OutOfDate = "outofdate";
            internal const string Changed = "changed";
            internal const string BrowseRepository = "browserepository";
            internal const string Warning = "warning";
            internal const string Ok = "ok";
            internal const string NotOnDisk = "notondisk";
            internal const string Xlink = "xlink";
            internal const string CurrentTopRight = "currenttopright";
            internal const string CurrentBottomRight = "currentbottomright";
            internal const string PendingChanges = "pendingchanges";
        }

        /// <summary>
        /// None is returned when the process name matches no product. Every switch on it then falls
        /// back to the Unity VCS images.
        /// </summary>
        enum App
        {
            None, Plastic, Gluon, CloudDrive
        }

        /// <summary>
        /// Inserted into the {0} slot of the tray icon names when PlatformIdentifier reports macOS.
        /// </summary>
        const string OSX_ICON_EXTENSION = "-osx";

        const string UNITY_VCS_ICON_FILE = "unityvcs.ico";
        const string UNITY_VCS_ABOUT_IMAGE_LIGHT = "unityvcsiconabout-light";
        const string UNITY_VCS_ABOUT_IMAGE_DARK = "unityvcsiconabout-dark";

        const string CLOUD_DRIVE_ICON_FILE = "unityclouddrive.ico";
        const string UNITY_VCS_LOGO = "unityvcslogo";

        const string GLUON_ICON_FILE = "gluon.ico";
        const string GLUON_ABOUT_IMAGE_DARK = "gluoniconabout-dark";

        /// <summary>
        /// Each tray file name carries a {0} slot that GetCloudDriveTrayIcon fills through
        /// string.Format. A name without that slot would not get the platform suffix.
        /// </summary>
        const string CLOUD_DRIVE_TRAY_UPGRADE_ICON_FILE = "unityclouddriveupgradetray{0}.ico";
        const string CLOUD_DRIVE_TRAY_OP_RUNNING_ICON_FILE = "unityclouddriveoprunningtray{0}.ico";
        const string CLOUD_DRIVE_TRAY_ICON_FILE = "unityclouddrivetray{0}.ico";
        const string CLOUD_DRIVE_TRAY_DISABLED_ICON_FILE = "unityclouddrivetraydisabled{0}.ico";
        const string GLUON_ABOUT_IMAGE_LIGHT = "gluoniconabout-light";
        const string CLOUD_DRIVE_ABOUT_IMAGE_LIGHT = "unityclouddriveabout-light";
        const string CLOUD_DRIVE_ABOUT_IMAGE_DARK = "unityclouddriveabout-dark";
    }
}
