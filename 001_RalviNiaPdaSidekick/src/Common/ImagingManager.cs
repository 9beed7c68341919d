/*
 * Prepares photo files on disk and registers them as task files. SavePhoto takes a
 * SavePhotoRequest and may resize the file to the override size and rotate it. Each of those steps
 * rewrites the same file in place as a JPEG. It then reads the final size and hands a TaskFileDTO
 * to TaskBL.Insert. The helpers are string extension methods on the file path: BitmapDimensions
 * reads only the header, LoadAndResizeBitmap picks a decode sample size, and ResizePhoto chooses
 * between sample-only and exact scaling. Most methods catch exceptions, log them through Logging
 * and report failure as false or null.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Common
{
    /// <summary>
    /// Carries the inputs for SavePhoto. When both override sizes are set, the file is resized to
    /// them. A non-zero PhotoRotation rotates it by that many degrees. DeleteAfterSave is passed on
    /// to TaskBL.Insert.
    /// </summary>
    public class SavePhotoRequest
    {
        public int TaskId { get; set; }
        public string FullFilePath { get; set; }
        public string EngineerComments { get; set; }
        public int? OverrideWidth { get; set; }
        public int? OverrideHeight { get; set; }
        public TaskBL.TaskFileType ImageType { get; set; }
        public int PhotoRotation { get; set; }
        public bool DeleteAfterSave { get; set; }
        public TaskBL.TaskFileCreationType CreationType { get; set; }
        public int? QuestionId { get; set; }

        /// <summary>
        /// Defaults are no rotation and keeping the source file.
        /// </summary>
        public SavePhotoRequest()
        {
            PhotoRotation = 0;
            DeleteAfterSave = false;
        }

        /// <summary>
        /// Asset label images get a fixed creation type, empty comments, deletion after save and a
        /// fixed 195 by 100 override size. Other types leave those members at their defaults.
        /// </summary>
        public SavePhotoRequest(int taskId, string filePath, TaskBL.TaskFileType fileType)
            : this()
        {
            TaskId = taskId;
            FullFilePath = filePath;
            ImageType = fileType;
            if (ImageType == TaskBL.TaskFileType.AssetLabel)
            {
                CreationType = TaskBL.TaskFileCreationType.PdaLabelPrint;
                EngineerComments = string.Empty;
                DeleteAfterSave = true;
                OverrideHeight = 100;
                OverrideWidth = 195;
            }
        }

        /// <summary>
        /// Chains through the three-argument constructor first, so explicit sizes replace the fixed
        /// asset label size.
        /// </summary>
        public SavePhotoRequest(int taskId, string filePath, int width, int height, TaskBL.TaskFileType fileType)
            : this(taskId, filePath, fileType)
        {
            OverrideWidth = width;
            OverrideHeight = height;
        }
    }

    public static class ImagingManager
    {
        /// <summary>
        /// Values are signed degrees, usable directly as a rotation angle.
        /// </summary>
        public enum RotationDirection
        {
            Left = -90,
            Right = 90
        }

        /// <summary>
        /// JPEG quality on the 0 to 100 scale, used for every rewrite of a photo.
        /// </summary>
        public const int CompressionQuality = 95;

        public static bool SavePhoto(SavePhotoRequest request)
        {
            try
            {
                int width;
                int height;
                // Without both overrides the file keeps its size. This read is superseded by the
                // one taken after rotation.
                if (!request.OverrideHeight.HasValue || !request.OverrideWidth.HasValue)
                {
                    BitmapDimensions(request.FullFilePath, out width, out height);
                }
                else
                {
                    width = request.OverrideWidth.Value;
                    height = request.OverrideHeight.Value;

                    int origWidth;
                    int origHeight;
                    BitmapDimensions(request.FullFilePath, out origWidth, out origHeight);

                    // Resizing only when the requested size differs avoids recompressing a file
                    // that already has that size.
                    if (width != origWidth || height != origHeight)
                    {
                        // Exact resizing may swap the requested width and height to match the
                        // photo's orientation. A failure ends the save with false before anything
                        // is inserted.
                        if (!ResizePhoto(request.FullFilePath, width, height, true))
                        {
                            return false;
                        }
                    }
                }

                if (request.PhotoRotation != 0)
                {
                    // A rotation failure is turned into an exception so the catch below logs it
                    // and returns false.
                    if (!Rotate(request.FullFilePath, request.PhotoRotation))
                    {
                        throw new ApplicationException("Unable to rotate photo.");
                    }
                }

                // Dimensions are reread because resizing and rotation both rewrite the file. After
                // a 90 degree turn, an 800 by 600 photo is stored as 600 by 800.
                BitmapDimensions(request.FullFilePath, out width, out height);
                // The stored name is the current local time to the second plus the source
                // extension, so two saves in the same second get the same name. ByteCount is the
                // length of the rewritten file, cast to int.
                var photo = new TaskFileDTO
                {
                    TaskId = request.TaskId,
                    TaskFileTypeId = (int)request.ImageType,
                    EngineerComments = request.EngineerComments,
                    Width = width,
                    Height = height,
                    FileName = string.Format("{0}{1}", DateTime.Now.ToString("yyyyMMdd-HHmmss"), System.IO.Path.GetExtension(request.FullFilePath)),
                    ByteCount = (int)new FileInfo(request.FullFilePath).Length,
                    TaskFileCreationTypeId = (int)request.CreationType,
                    QuestionId = request.QuestionId,
                    ServerFileName = string.Empty
                };

                // The path goes to Insert together with the DTO, and DeleteAfterSave decides
                // whether the file is removed afterwards.
                return TaskBL.Insert(request.FullFilePath, photo, request.DeleteAfterSave);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing file, is logged and reported as false.
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// With InJustDecodeBounds set, the decoder reads only the image header, so no pixel memory
        /// is allocated and the size comes from the options' Out fields.
        /// </summary>
        public static void BitmapDimensions(this string fileName, out int width, out int height)
        {
            using (BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true })
            using (BitmapFactory.DecodeFile(fileName, options))
            {
                height = options.OutHeight;
                width = options.OutWidth;
            }
        }

        /// <summary>
        /// Public entry point that decodes without matching the target to the image's orientation.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            return LoadAndResizeBitmap(fileName, width, height, false);
        }

        /// <summary>
        /// Picks an integer sample size from the stored size and the target, then decodes once.
        /// Logs and returns null on failure.
        /// </summary>
        private static Bitmap LoadAndResizeBitmap(this string fileName, int targetWidth, int targetHeight, bool syncOrientation)
        {
            try
            {
                int width;
                int height;
                BitmapDimensions(fileName, out width, out height);

                if (syncOrientation)
                {
                    // A portrait image with a landscape target, or the reverse, gets the target's
                    // sides swapped. For example, a 2000 wide by 3000 high photo with target 800
                    // by 600 is treated as target 600 by 800.
                    if ((height > width && targetHeight < targetWidth) || (height < width && targetHeight > targetWidth))
                    {
                        var t = targetHeight;
                        targetHeight = targetWidth;
                        targetWidth = t;
                    }
                }

                var sampleSize = 1;
                if (height > targetHeight || width > targetWidth)
                {
                    // Integer division on the image's shorter side. For example, a 4000 by 3000
                    // photo with target 800 by 600 gives 3000 / 600 = 5.
                    sampleSize = width > height
                        ? (height/targetHeight)
                        : (width/targetWidth);
                }


                if (sampleSize == 1)
                {
                    // Large targets still decode at reduced size. For example, a 1200 by 900 photo
                    // with target 1200 by 900 needs no reduction, but the 1200 width exceeds 1000,
                    // so the sample size becomes 2.
                    if (targetHeight > 1000 || targetWidth > 1000)
                    {
                        sampleSize = 2;
                    }
                }

                return LoadBitmap(fileName, sampleSize);
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex, fileName, string.Format("Width: {0}", targetWidth), string.Format("Height: {0}", targetHeight), string.Format("Sync Orientation: {0}", syncOrientation));
                return null;
            }
        }

        /// <summary>
        /// Returns a new rotated, filtered bitmap and leaves the source as it was; returns null on
        /// failure. The Matrix is disposed once CreateBitmap has used it.
        /// </summary>
        public static Bitmap RotateBitmap(Bitmap source, float angle)
        {
            try
            {
                using (var matrix = new Matrix())
                {
                    matrix.PostRotate(angle);
                    return Bitmap.CreateBitmap(source, 0, 0, source.Width, source.Height, matrix, true);
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return default(Bitmap);
            }
        }

        /// <summary>
        /// Full pixel decode at the given sample size, where 1 means every pixel.
        /// </summary>
        public static Bitmap LoadBitmap(this string fileName, int sampleSize = 1)
        {
            using (var options = new BitmapFactory.Options {InJustDecodeBounds = false, InSampleSize = sampleSize})
            {
                return BitmapFactory.DecodeFile(fileName, options);
            }
        }

        /// <summary>
        /// Decodes the whole file at full size, rotates it and writes it back over the same path as
        /// JPEG. The source is recycled before the null check so its memory is released even when
        /// rotation failed. FileMode.Truncate needs the file to exist, and it empties the file only
        /// after decoding has finished.
        /// </summary>
        private static bool Rotate(this string fileName, int degrees)
        {
            try
            {
                using (var sourceImage = LoadBitmap(fileName))
                using (var rotatedImage = RotateBitmap(sourceImage, degrees))
                {
                    sourceImage.Recycle();
                    if (rotatedImage == null)
                    {
                        return false;
                    }

                    using (var output = new FileStream(fileName, FileMode.Truncate))
                    {
                        var success = rotatedImage.Compress(Bitmap.CompressFormat.Jpeg, CompressionQuality, output);
                        rotatedImage.Recycle();
                        return success;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Detaches the bitmap from the view before recycling it, so the view no longer holds a
        /// recycled bitmap when it next draws. A null view returns at once. A drawable that is not
        /// a BitmapDrawable only has the image cleared.
        /// </summary>
        public static void RecycleImage(ImageView imageView)
        {
            try
            {
                if (imageView == null) return;
                var drawable = imageView.Drawable as BitmapDrawable;
                imageView.SetImageBitmap(null);
                if (drawable != null && drawable.Bitmap != null)
                {
                    drawable.Bitmap.Recycle();
                    drawable.Bitmap.Dispose();
                }
                if (drawable != null) drawable.Dispose();
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
            }
        }

        /// <summary>
        /// exactSize selects scaling to exactly the target size. Otherwise only sample-size
        /// reduction is applied, so the result is only near the target. A missing file is logged
        /// and returns false.
        /// </summary>
        public static bool ResizePhoto(this string fileName, int targetWidth, int targetHeight, bool exactSize)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    throw new FileNotFoundException("Find could not be found", fileName);
                }
                if (exactSize)
                {
                    return ExactResizing(fileName, targetWidth, targetHeight);
                }
                return ApproximateResizing(fileName, targetWidth, targetHeight);
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        private static bool ApproximateResizing(string fileName, int targetWidth, int targetHeight)
        {
            try
            {
                // The bitmap is fully decoded before the output stream truncates the same file. A
                // null decode is turned into an exception so the failure is logged and false
                // returned.
                using (var outputBitmap = LoadAndResizeBitmap(fileName, targetWidth, targetHeight, true) ?? throw new ApplicationException("Unable to load photo."))
                using (var output = new FileStream(fileName, FileMode.Truncate))
                {
                    var success = outputBitmap.Compress(Bitmap.CompressFormat.Jpeg, CompressionQuality, output);
                    outputBitmap.Recycle();
                    return success;
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Scales to exactly the target size after swapping width and height to match the photo's
        /// orientation. For example, a 2000 wide by 3000 high photo with target 600 by 400 becomes
        /// target 400 by 600. It decodes with sample size 2000 / 400 = 5 and is then stretched to
        /// exactly 400 by 600 before being written.
        /// </summary>
        private static bool ExactResizing(string fileName, int targetWidth, int targetHeight)
        {

            try
            {
                int width;
                int height;
                BitmapDimensions(fileName, out width, out height);

                if ((height > width && targetHeight < targetWidth) || (height < width && targetHeight > targetWidth))
                {
                    var t = targetHeight;
                    targetHeight = targetWidth;
                    targetWidth = t;
                }

                // The decode runs with syncOrientation, but the sides are already matched here, so
                // no second swap happens.
                using (var inputBitmap = LoadAndResizeBitmap(fileName, targetWidth, targetHeight, true))
                using (var outputBitmap = Bitmap.CreateScaledBitmap(inputBitmap, targetWidth, targetHeight, true))
                using (var output = new FileStream(fileName, FileMode.Truncate))
                {
                    var success = outputBitmap.Compress(Bitmap.CompressFormat.Jpeg, CompressionQuality, output);
                    outputBitmap.Recycle();
                    outputBitmap.Dispose();
                    return success;
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }
    }
}
