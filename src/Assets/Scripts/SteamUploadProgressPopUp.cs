/*
 * Shows the progress and the outcome of a workshop upload. Each time the object is enabled, it
 * switches to the uploading view and starts a 120-second fail-safe coroutine. Whichever set method
 * is called first goes through common, which stops that coroutine and swaps the spinner and
 * uploading text for the OK button and the result text. The method then fills the result text
 * according to the current GameSettings language code. If no result arrives in time, the fail-safe
 * reports a failure with an empty reason, and okButtonClick closes the pop-up and brings the
 * workshop content back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SteamUploadProgressPopUp : MonoBehaviour
{
    public ButtonPingAtCam buttonPingAtCam;
    public GameObject steamWorkshopPopUpContent;
    public GameObject popUp;
    public GameObject animationIcon;
    public GameObject uploadingText;
    public GameObject okButton;
    public GameObject termsOfServiceButton;
    /// <summary>
    /// Only its text changes between results; a language code outside 1 to 10 leaves whatever text
    /// it already held.
    /// </summary>
    public Text resultText;

    /// <summary>
    /// Runs on every activation, so a reused pop-up always starts again in the uploading state,
    /// with the terms button hidden.
    /// </summary>
    private void OnEnable () {
        animationIcon.SetActive(true);
        uploadingText.SetActive(true);
        okButton.SetActive(false);
        resultText.gameObject.SetActive(false);
        termsOfServiceButton.SetActive(false);
        // The fail-safe belongs to this activation; common stops it as soon as a real result is
        // set.
        StartCoroutine(failSafe(120f));
    }

    public void okButtonClick () {
        buttonPingAtCam.playClickSound();
        popUp.SetActive(false);
        // Hides the result pop-up and shows the workshop content panel again.
        steamWorkshopPopUpContent.SetActive(true);
    }

    public void setSteamNotInitialisedMessage () {
        // common runs first, so the fail-safe is cancelled and the result view is visible before
        // the text is written.
        common();

        // Language codes 1 to 10 each select one translation; any other code leaves resultText
        // unchanged.
        if (GameSettings.getLanguage() == 1) {
            resultText.text = "Steam not initialised";
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Steam wird nicht initialisiert";
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "El vapor no está inicializado";
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "O vapor não foi inicializado";
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Steam n'est pas initialisé";
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Steam не инициализирован";
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "스팀이 초기화되지 않았습니다";
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "Steamが初期化されていません";
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "蒸汽未初始化";
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Il vapore non è inizializzato";
        }
    }

    public void setUserNotLoggedOn () {
        // Same sequence as every result setter: cancel the fail-safe, show the result view, then
        // pick the text by language code.
        common();

        if (GameSettings.getLanguage() == 1) {
            resultText.text = "You have not logged in to Steam!";
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Sie haben sich nicht bei Steam angemeldet!";
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "¡No has iniciado sesión en Steam!";
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "Você não fez login no Steam!";
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Vous n'êtes pas connecté à Steam!";
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Вы не авторизовались в Steam!";
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "Steam에 로그인하지 않았습니다!";
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "Steamにログインしていません！";
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "您尚未登录Steam！";
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Non hai effettuato l'accesso a Steam!";
        }
    }

    public void setWorkshopUnavailable () {
        // Same pattern; only the message differs.
        common();

        if (GameSettings.getLanguage() == 1) {
            resultText.text = "Workshop service temporarily unavailable.";
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Werkstattdienst vorübergehend nicht verfügbar.";
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "Servicio de taller temporalmente no disponible.";
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "Serviço de oficina temporariamente indisponível.";
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Service d'atelier temporairement indisponible.";
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Сервисная мастерская временно недоступна.";
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "워크샵 서비스를 일시적으로 사용할 수 없습니다.";
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "Workshopサービスは一時的に利用できません。";
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "车间服务暂时不可用。";
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Servizio di officina temporaneamente non disponibile.";
        }
    }

    public void setStorageQuotaExceeded () {
        // Same pattern; only the message differs.
        common();

        if (GameSettings.getLanguage() == 1) {
            resultText.text = "Storage quota exceeded, delete some files first!";
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Speicherkontingent überschritten, zuerst einige Dateien löschen!";
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "Cuota de almacenamiento excedida, ¡elimine algunos archivos primero!";
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "Cota de armazenamento excedida. Exclua alguns arquivos primeiro!";
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Quota de stockage dépassé, supprimez d'abord certains fichiers!";
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Превышена квота хранилища, сначала удалите несколько файлов!";
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "저장 용량이 초과되었습니다. 먼저 일부 파일을 삭제하십시오!";
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "ストレージクォータを超えました。最初にいくつかのファイルを削除してください！";
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "超出存储配额，请先删除一些文件！";
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Quota di archiviazione superata, eliminare prima alcuni file!";
        }
    }

    public void setAcceptTermsOfService () {
        // Also calls common first, so the timeout cannot replace this message later.
        common();

        if (GameSettings.getLanguage() == 1) {
            resultText.text = "You need to accept the workshop terms of service first before uploading!";
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Sie müssen zuerst die Nutzungsbedingungen des Workshops akzeptieren, bevor Sie hochladen!";
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "¡Primero debe aceptar los términos de servicio del taller antes de cargarlo!";
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "Você precisa aceitar os termos de serviço da oficina antes de fazer o upload!";
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Vous devez d'abord accepter les conditions d'utilisation de l'atelier avant de télécharger!";
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Вы должны принять условия обслуживания мастерской перед загрузкой!";
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "업로드하기 전에 먼저 워크숍 서비스 약관에 동의해야합니다!";
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "アップロードする前に、まずワークショップの利用規約に同意する必要があります！";
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "上传之前，您需要先接受研讨会的服务条款！";
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Devi accettare i termini di servizio del workshop prima di caricare!";
        }

        // This is the only result that shows the terms button; common never hides it, so it stays
        // visible until OnEnable resets it.
        termsOfServiceButton.SetActive(true);
    }

    public void setUploadFailed (string reason) {
        // reason is appended as given after the translated prefix; the fail-safe passes an empty
        // string, so in that case only the prefix appears.
        common();

        if (GameSettings.getLanguage() == 1) {
            resultText.text = "Upload failed: " + reason;
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Upload fehlgeschlagen: " + reason;
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "Subida fallida: " + reason;
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "Falha no upload: " + reason;
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Échec du téléchargement: " + reason;
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Загрузка не удалась: " + reason;
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "업로드 실패 : " + reason;
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "アップロードに失敗しました： " + reason;
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "上传失败： " + reason;
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Caricamento fallito: " + reason;
        }
    }

    public void setUploadSuccessful () {
        // Same pattern as the other setters; a success also cancels the pending fail-safe.
        common();

        if (GameSettings.getLanguage() == 1) {
            resultText.text = "Upload successful! You may have to wait a couple of minutes before your update shows up on Steam Workshop.";
        } else if (GameSettings.getLanguage() == 2) {
            resultText.text = "Hochladen erfolgreich! Möglicherweise müssen Sie einige Minuten warten, bis Ihr Update in Steam Workshop angezeigt wird.";
        } else if (GameSettings.getLanguage() == 3) {
            resultText.text = "¡Subida exitosa! Es posible que tenga que esperar un par de minutos antes de que su actualización aparezca en Steam Workshop.";
        } else if (GameSettings.getLanguage() == 4) {
            resultText.text = "Upload realizado com sucesso! Pode ser necessário aguardar alguns minutos para que sua atualização apareça no Steam Workshop.";
        } else if (GameSettings.getLanguage() == 5) {
            resultText.text = "Téléchargement réussi! Vous devrez peut-être attendre quelques minutes avant que votre mise à jour n'apparaisse sur Steam Workshop.";
        } else if (GameSettings.getLanguage() == 6) {
            resultText.text = "Загрузка успешно завершена! Возможно, вам придется подождать пару минут, прежде чем ваше обновление появится в Steam Workshop.";
        } else if (GameSettings.getLanguage() == 7) {
            resultText.text = "업로드 성공! Steam 창작 마당에 업데이트가 표시 되려면 몇 분 정도 기다려야 할 수 있습니다.";
        } else if (GameSettings.getLanguage() == 8) {
            resultText.text = "アップロードしました！ アップデートがSteamワークショップに表示されるまでに数分かかる場合があります。";
        } else if (GameSettings.getLanguage() == 9) {
            resultText.text = "上传成功！ 您可能需要等待几分钟，才能将更新显示在Steam Workshop上。";
        } else if (GameSettings.getLanguage() == 10) {
            resultText.text = "Caricamento riuscito! Potrebbe essere necessario attendere un paio di minuti prima che l'aggiornamento venga visualizzato su Steam Workshop.";
        }
    }

    private void common () {
        // Stops every coroutine on this component, including a pending fail-safe, so a late
        // timeout cannot overwrite a result that is already shown.
        StopAllCoroutines();
        animationIcon.SetActive(false);
        uploadingText.SetActive(false);
        okButton.SetActive(true);
        resultText.gameObject.SetActive(true);
    }

    /// <summary>
    /// If no result has been set within 120 seconds of OnEnable, this reports a failed upload with
    /// no reason.
    /// </summary>
    private IEnumerator failSafe (float waitTime) {
        yield return new WaitForSeconds(waitTime);
        setUploadFailed("");
    }
}
