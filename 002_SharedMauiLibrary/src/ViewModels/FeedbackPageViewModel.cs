/*
 * Holds the feedback form's state and sends it. The text is required. An optional attachment is
 * checked by extension and size, then read into memory. A rating and the loading id are sent too
 * when the form was opened for a loading. Clear resets the form when the page appears and after a
 * send. ErrorMessage and FileError are kept apart and IsValid is worked out from both, so clearing
 * one error does not hide the other.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models.ServerModels;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The feedback form: the app in general (Contact us tab) or one loading (with a rating).
    /// </summary>
    public partial class FeedbackPageViewModel : ObservableObject
    {
        /// <summary>
        /// This is 5 * 1024 * 1024 = 5,242,880 bytes. A file of exactly that size passes, because
        /// the check below uses strictly greater.
        /// </summary>
        private const long MAX_FILE_SIZE = 5 * 1024 * 1024;
        private static readonly string[] FILE_EXTENSIONS = [".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp", ".heic", ".pdf"];

        /// <summary>
        /// Null for general feedback. Only the loading constructor sets it, and it is sent as
        /// LoadingId.
        /// </summary>
        private readonly int? _loadingId;
        private byte[] _fileBytes;

        public FeedbackPageViewModel()
        {
        }

        public FeedbackPageViewModel(int loadingId)
        {
            _loadingId = loadingId;
        }

        /// <summary>
        /// The feedback is about one loading: the rating is asked and the page can go back.
        /// </summary>
        public bool IsLoadingFeedback => _loadingId.HasValue;

        [ObservableProperty]
        private int feedbackRaiting;

        [ObservableProperty]
        private string feedbackText;

        /// <summary>
        /// False while the comment or the file has an error (ErrorMessage, FileError).
        /// </summary>
        [ObservableProperty]
        private bool isValid = true;

        [ObservableProperty]
        private string errorMessage;

        [ObservableProperty]
        private string fileError;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsFile))]
        private FileResult file;

        public bool IsFile => File != null;

        /// <summary>
        /// Empties the form each time the page is shown.
        /// </summary>
        public void OnAppearing() => Clear();

        private void Clear()
        {
            FeedbackRaiting = 0;
            FeedbackText = null;
            DeleteFile();
            ErrorMessage = null;
            FileError = null;
            IsValid = true;
        }

        partial void OnFeedbackTextChanged(string value)
        {
            // The text error is cleared only once non-blank text arrives. IsValid then depends on
            // whether a file error is still there.
            if (ErrorMessage != null && !string.IsNullOrWhiteSpace(value))
            {
                ErrorMessage = null;
                IsValid = FileError == null;
            }
        }

        [RelayCommand]
        private async Task AttachFile()
        {
            FileResult result = await FilePicker.Default.PickAsync(new PickOptions { PickerTitle = SharedAppResource.Attachment });
            if (result == null)
            {
                return;
            }

            // A new pick drops the earlier attachment first, so a rejected file leaves no
            // attachment rather than the old one.
            DeleteFile();
            FileError = null;

            // The extension is lower-cased, so "photo.JPG" passes. A name without an extension
            // gives an empty string, which is rejected.
            if (!FILE_EXTENSIONS.Contains(Path.GetExtension(result.FileName).ToLowerInvariant()))
            {
                FileError = SharedAppResource.FileWrongType;
            }
            // FullPath is the picked file's copy on the device, so it reads as a plain file.
            else if (new FileInfo(result.FullPath).Length > MAX_FILE_SIZE)
            {
                FileError = SharedAppResource.FileTooLarge;
            }
            else
            {
                _fileBytes = await System.IO.File.ReadAllBytesAsync(result.FullPath);
                File = result;
            }

            IsValid = ErrorMessage == null && FileError == null;
        }

        [RelayCommand]
        private void DeleteFile()
        {
            File = null;
            _fileBytes = null;
        }

        [RelayCommand]
        private async Task SendFeedback()
        {
            if (string.IsNullOrWhiteSpace(FeedbackText))
            {
                ErrorMessage = SharedAppResource.CommentWarning;
                IsValid = false;
                return;
            }

            // The file is sent as Base64 text, which is about four thirds the size of the bytes: a
            // full 5,242,880-byte file becomes about 6,990,507 characters.
            await Extensions.Provider.GetService<IServerService>().SendFeedback(new FeedbackModel
            {
                LoadingId = _loadingId,
                Rating = FeedbackRaiting,
                Text = FeedbackText,
                FileName = File?.FileName,
                FileBase64 = _fileBytes == null ? null : Convert.ToBase64String(_fileBytes)
            });

            Clear();
            WeakReferenceMessenger.Default.Send(new ReturnFeedbackMessage());
        }
    }
}
