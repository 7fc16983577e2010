// Stand-in for Steamworks.NET's workshop service (SteamUGC): not Steam. An item "uploaded" here is kept in a folder of its own,
// <persistentDataPath>/SteamWorkshop/<id>/ (content/, preview, title.txt, description.txt, tags.txt), and counts as subscribed.
// Calls answer at once (Steam answers through callbacks). The account's state is set by a caller playing Steam's part.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    /// <summary>
    /// These five values run 0 to 4; in Steamworks.NET, k_EResultNone is 0, k_EResultOK is 1, and
    /// there are many more results.
    /// </summary>
    public enum EResult { k_EResultOK, k_EResultFail, k_EResultNotLoggedOn, k_EResultServiceUnavailable, k_EResultLimitExceeded }

    public static class SteamUGC
    {
        public static bool loggedOn = true;
        public static bool serviceAvailable = true;
        public static bool workshopLegalAgreementAccepted = true;
        public static long storageQuota = long.MaxValue;

        public static string workshopFolder()
        {
            return Path.Combine(Application.persistentDataPath, "SteamWorkshop");
        }

        // No item is made while the workshop legal agreement is not accepted.
        public static EResult CreateItem(out ulong publishedFileId, out bool userNeedsToAcceptWorkshopLegalAgreement)
        {
            publishedFileId = 0;
            userNeedsToAcceptWorkshopLegalAgreement = !workshopLegalAgreementAccepted;
            EResult state = accountState();
            if (state != EResult.k_EResultOK || userNeedsToAcceptWorkshopLegalAgreement)
            {
                return state;
            }
            foreach (ulong id in itemIds())
            {
                if (id > publishedFileId) { publishedFileId = id; }
            }
            publishedFileId++;
            Directory.CreateDirectory(itemFolder(publishedFileId));
            return EResult.k_EResultOK;
        }

        /// <summary>
        /// In Steamworks, SubmitItemUpdate takes an update handle from StartItemUpdate, on which
        /// title, description, content, preview and tags are set, and answers through a callback.
        /// </summary>
        public static EResult SubmitItemUpdate(ulong publishedFileId, string title, string description, string contentFolder, string previewFile, string[] tags)
        {
            EResult state = accountState();
            if (state != EResult.k_EResultOK) { return state; }
            string folder = itemFolder(publishedFileId);
            if (!Directory.Exists(folder) || !Directory.Exists(contentFolder)) { return EResult.k_EResultFail; }

            long size = 0;
            foreach (string file in Directory.GetFiles(contentFolder)) { size += new FileInfo(file).Length; }
            if (previewFile != null && File.Exists(previewFile)) { size += new FileInfo(previewFile).Length; }
            if (size > storageQuota) { return EResult.k_EResultLimitExceeded; }

            string content = Path.Combine(folder, "content");
            if (Directory.Exists(content)) { Directory.Delete(content, true); }
            Directory.CreateDirectory(content);
            foreach (string file in Directory.GetFiles(contentFolder))
            {
                File.Copy(file, Path.Combine(content, Path.GetFileName(file)));
            }
            if (previewFile != null && File.Exists(previewFile))
            {
                File.Copy(previewFile, Path.Combine(folder, "preview" + Path.GetExtension(previewFile)), true);
            }
            File.WriteAllText(Path.Combine(folder, "title.txt"), title);
            File.WriteAllText(Path.Combine(folder, "description.txt"), description);
            File.WriteAllLines(Path.Combine(folder, "tags.txt"), tags);
            return EResult.k_EResultOK;
        }

        // The submitted items, oldest first.
        public static ulong[] GetSubscribedItems()
        {
            List<ulong> items = new List<ulong>();
            foreach (ulong id in itemIds())
            {
                if (File.Exists(Path.Combine(itemFolder(id), "tags.txt"))) { items.Add(id); }
            }
            items.Sort();
            return items.ToArray();
        }

        /// <summary>
        /// Steamworks' version also gives the size on disk and a time stamp.
        /// </summary>
        public static bool GetItemInstallInfo(ulong publishedFileId, out string folder)
        {
            folder = Path.Combine(itemFolder(publishedFileId), "content");
            return Directory.Exists(folder);
        }

        public static string[] GetItemTags(ulong publishedFileId)
        {
            string file = Path.Combine(itemFolder(publishedFileId), "tags.txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        // The item's preview image file, or null when it has none.
        public static string GetItemPreviewFile(ulong publishedFileId)
        {
            string folder = itemFolder(publishedFileId);
            if (!Directory.Exists(folder)) { return null; }
            string[] previews = Directory.GetFiles(folder, "preview*");
            return previews.Length > 0 ? previews[0] : null;
        }

        private static EResult accountState()
        {
            if (!loggedOn) { return EResult.k_EResultNotLoggedOn; }
            if (!serviceAvailable) { return EResult.k_EResultServiceUnavailable; }
            return EResult.k_EResultOK;
        }

        private static string itemFolder(ulong publishedFileId)
        {
            return Path.Combine(workshopFolder(), publishedFileId.ToString());
        }

        private static List<ulong> itemIds()
        {
            List<ulong> ids = new List<ulong>();
            if (!Directory.Exists(workshopFolder())) { return ids; }
            foreach (string dir in Directory.GetDirectories(workshopFolder()))
            {
                ulong id;
                if (ulong.TryParse(Path.GetFileName(dir), out id)) { ids.Add(id); }
            }
            return ids;
        }
    }
}
