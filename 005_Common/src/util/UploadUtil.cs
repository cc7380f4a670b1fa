/*
 * Copies a local image, file or video into a project's upload area and returns the
 * project-relative path of the copy. Each method builds /upload/<kind>/<yyyyMMdd>/<32-hex
 * GUID>/<original name> and joins it to the project path from FileUtil.getFullProjectPath. It then
 * has FileUtil create the folder and copies the file. uploadImage also calls FileUtil.cutImage
 * after copying.
 */
using System;
using System.IO;

namespace Common.util
{
    public class UploadUtil
    {
        public static String uploadImage(String sourceFilePath, String projectname)
        {
            String filename = FileUtil.getFilename(sourceFilePath);
            // Uses local time, formatted as a four-digit year, month and day with no separators.
            String date = DateTime.Now.ToString("yyyyMMdd");
            // The "N" format gives 32 hex digits without hyphens, so each upload gets its own
            // folder and keeps its original file name without clashing with earlier uploads.
            String guid = Guid.NewGuid().ToString("N");
            String uploadFileRelativePath = "/upload/image/" + date + "/" + guid + "/" + filename;
            String projectFullpath = FileUtil.getFullProjectPath(projectname);
            String uploadFileFullPath = projectFullpath + uploadFileRelativePath;
            //检测目标文件夹是否存在
            FileUtil.createDirectoryIfNotExits(uploadFileFullPath);
            // File.Copy without overwrite throws IOException if the target exists; it also throws
            // if the source is missing or the folder is absent.
            File.Copy(sourceFilePath, uploadFileFullPath);

            // Runs after the copy and hands FileUtil.cutImage both the source path and the copied
            // file's path.
            FileUtil.cutImage(sourceFilePath,uploadFileFullPath,130);

            // Only the project-relative part, starting with /upload/image/, is returned.
            return uploadFileRelativePath;
        }

        public static String uploadFile(String sourceFilePath, String projectname)
        {
            String filename = FileUtil.getFilename(sourceFilePath);
            String date = DateTime.Now.ToString("yyyyMMdd");
            String guid = Guid.NewGuid().ToString("N");
            String uploadFileRelativePath = "/upload/file/" + date + "/" + guid + "/" + filename;
            String projectFullpath = FileUtil.getFullProjectPath(projectname);
            String uploadFileFullPath = projectFullpath + uploadFileRelativePath;
            //检测目标文件夹是否存在
            FileUtil.createDirectoryIfNotExits(uploadFileFullPath);
            // The same copy rules apply here; the path differs from uploadImage only in its file
            // folder segment.
            File.Copy(sourceFilePath, uploadFileFullPath);

            return uploadFileRelativePath;
        }
         public static String uploadVideo(String sourceFilePath, String projectname)
        {
            String filename = FileUtil.getFilename(sourceFilePath);
            String date = DateTime.Now.ToString("yyyyMMdd");
            String guid = Guid.NewGuid().ToString("N");
            String uploadFileRelativePath = "/upload/video/" + date + "/" + guid + "/" + filename;
            String projectFullpath = FileUtil.getFullProjectPath(projectname);
            String uploadFileFullPath = projectFullpath + uploadFileRelativePath;
            //检测目标文件夹是否存在
            FileUtil.createDirectoryIfNotExits(uploadFileFullPath);
            File.Copy(sourceFilePath, uploadFileFullPath);

            // Returns the project-relative path under /upload/video/.
            return uploadFileRelativePath;
        }
    }
}
