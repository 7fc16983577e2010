using System.IO;
using Steamworks;
using UnityEngine;

// Uploads the item put in fileUploadFolder() (with the preview at previewImageLocation()) to the Steam Workshop and shows
// the outcome on the upload progress pop-up.
public class WorkshopUploader : MonoBehaviour
{
    public SteamUploadProgressPopUp uploadProgressPopUp;

    public static string fileUploadFolder()
    {
        return Path.Combine(Application.persistentDataPath, "WorkshopUpload");
    }

    // Inside the upload folder, which the pop-ups empty before each upload (File.Copy doesn't overwrite).
    public static string previewImageLocation()
    {
        return Path.Combine(fileUploadFolder(), "Preview.jpg");
    }

    public void createNewItem(string title, string description, ItemTag tag)
    {
        if (!SteamManager.Initialized)
        {
            uploadProgressPopUp.setSteamNotInitialisedMessage();
            return;
        }

        ulong item;
        bool needsToAcceptLegalAgreement;
        EResult result = SteamUGC.CreateItem(out item, out needsToAcceptLegalAgreement);
        if (result == EResult.k_EResultOK && !needsToAcceptLegalAgreement)
        {
            result = SteamUGC.SubmitItemUpdate(item, title, description, fileUploadFolder(), previewImageLocation(), new string[] { tag.getName() });
        }

        if (result == EResult.k_EResultNotLoggedOn)
        {
            uploadProgressPopUp.setUserNotLoggedOn();
        }
        else if (result == EResult.k_EResultServiceUnavailable)
        {
            uploadProgressPopUp.setWorkshopUnavailable();
        }
        else if (result == EResult.k_EResultLimitExceeded)
        {
            uploadProgressPopUp.setStorageQuotaExceeded();
        }
        else if (result != EResult.k_EResultOK)
        {
            uploadProgressPopUp.setUploadFailed(result.ToString());
        }
        else if (needsToAcceptLegalAgreement)
        {
            uploadProgressPopUp.setAcceptTermsOfService();
        }
        else
        {
            uploadProgressPopUp.setUploadSuccessful();
        }
    }
}
