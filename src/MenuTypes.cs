/*
 * Declares a set of named menu kinds as an enum whose members have no explicit values, so the
 * compiler numbers them from zero in declaration order.
 */
namespace Teltevex.PhotosLive
{
    /// <summary>
    /// Title is 0, and each later member is one more than the member above it, so AlbumFrameChoice
    /// is 54. Inserting or reordering members changes the number of every member after that point.
    /// </summary>
    public enum MenuTypes
    {
        Title,
        InsertMedia,
        LoadMedia,
        AlbumPhotoChoice,
        AlbumTypes,
        AlbumCovers,
        ChangeAlbumCover,
        ThemeOptions,
        ThemeSubOptions,
        ViewImages,
        EditImage,
        ChooseImages,
        PrintOptions,
        PrintSubOptions,
        UserName,
        UserPhone,
        ChooseMinImages,
        Agreement,
        PrintMedia,
        ChooseBurn,
        Burn,
        CDBurnAgreement,
        PrintCopies,
        AlbumEditor,
        EditAlbumText,
        AlbumPreview,
        UserEMail,
        PageBackgroundChoice,
        PageBackgroundColor,
        UserAddressFirstLine,
        UserAddressTown,
        UserAddressPostalCode,
        EditLayoutTextColor,
        EditLayoutFont,
        EditLayoutFontSize,
        FrameChoice,
        EditLayoutTextBackColor,
        EditLayoutTextBackOpacity,
        BorderChoice,
        PageBackgroundApply,
        PageBackgroundImage,
        BorderApply,
        AddText,
        AlbumSaveName,
        AlbumSaving,
        AlbumLoading,
        PromotionCode,
        SaveAlbumPDFName,
        SaveAlbumPDFChoice,
        SaveAlbumPDFCheck,
        SaveAlbumPDF,
        Bluetooth,
        PreviewImages,
        PrintPin,
        /// <summary>
        /// Adding new members after this one leaves every existing numeric value unchanged.
        /// </summary>
        AlbumFrameChoice
    }
}
