/*
 * Shows a floating health bar and a panel of an animal's property overrides, each toggled by a
 * global hotkey flag and turned to face the player. The three setters must supply the main script,
 * the animal and its damage processor before they are read: `Update` reads the damage processor
 * and the animal from the first frame a bar is shown, and the labels are filled once by a
 * coroutine 0.3 s after `Start`. `Update` throttles its refreshes with two time stamps and removes
 * the bars and this component once the animal is gone or dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimalStats : MonoBehaviour
{
	public Transform healthBar;
	public Transform green;
	public Transform red;
	public Transform propsBar;
	public TextMesh aiMode;
	public TextMesh detectionDistance;
	public TextMesh hpMultiplier;
	public TextMesh attackMultiplier;
	public TextMesh initialHP;
	public TextMesh modifiedAttachedWeaponWarning;
	private SandboxMainScript mainScript;
	private IDamageTakerProcessor damageProcessor;
	private IAnimal animalScript;
	/// <summary>
	/// Time after which the bars are next rescaled; starts 0.5 s after `Start`, then advances in
	/// 0.2 s steps.
	/// </summary>
	private float nextTimeToCheckForHP;
	/// <summary>
	/// Starts at zero, so the first weapon scan runs on the first frame the props panel is visible.
	/// </summary>
	private float nextTimeToCheckForWeapons;

	private void Start()
	{
		nextTimeToCheckForHP = Time.timeSinceLevelLoad + 0.5f;
		modifiedAttachedWeaponWarning.gameObject.SetActive(false);
		base.StartCoroutine(init(0.3f));
	}

	private void Update()
	{
		if (HotKeysScript.showAnimalHP)
		{
			healthBar.gameObject.SetActive(true);
			if (mainScript)
			{
				// Only the bar's rotation depends on the main script, so a missing one leaves the
				// bar unturned but still updated.
				healthBar.LookAt(mainScript.player.transform.position);
			}
			if (Time.timeSinceLevelLoad > nextTimeToCheckForHP)
			{
				nextTimeToCheckForHP = Time.timeSinceLevelLoad + 0.2f;
				// Green and red are scaled to complementary widths: a health ratio of 0.75 gives
				// green 0.75 and red 0.25.
				green.transform.localScale = new Vector3(damageProcessor.getHealthRatio(), 1f, 1f);
				red.transform.localScale = new Vector3(1f - damageProcessor.getHealthRatio(), 1f, 1f);
			}
		}
		else
		{
			healthBar.gameObject.SetActive(false);
		}
		if (HotKeysScript.showAnimalProps)
		{
			propsBar.gameObject.SetActive(true);
			if (mainScript)
			{
				propsBar.LookAt(mainScript.player.transform.position);
			}
			// The weapon scan is paused while a battle is in progress and otherwise runs at most
			// once per second.
			if (!SandboxMainScript.BATTLE_IN_PROGRESS && Time.timeSinceLevelLoad > nextTimeToCheckForWeapons)
			{
				nextTimeToCheckForWeapons = Time.timeSinceLevelLoad + 1f;
				// Cleared first, so the warning stays visible only if the current scan finds an
				// attached weapon whose damage multiplier differs from 1.
				modifiedAttachedWeaponWarning.gameObject.SetActive(false);
				foreach (IAttachedWeapon c in animalScript.rigidBodyControlScript.getAttachedWeapons().Keys)
				{
					if (c.getDamageMultiplier() != 1f)
					{
						modifiedAttachedWeaponWarning.gameObject.SetActive(true);
						break;
					}
				}
			}
		}
		else
		{
			propsBar.gameObject.SetActive(false);
		}
		// Only the two bar objects and this component are destroyed; the GameObject it sits on is
		// left in place.
		if (animalScript == null || !animalScript.isAlive())
		{
			Destroy(healthBar.gameObject);
			Destroy(propsBar.gameObject);
			Destroy(this);
		}
	}

	/// <summary>
	/// Runs once after `waitTime`: it resets every label to its localized prefix, then appends the
	/// override values. An AI override other than 0, 1 or 2 leaves the AI mode label with its
	/// prefix alone.
	/// </summary>
	private IEnumerator init(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		initLabels();
		if (animalScript.getPropsOverride().getAIOverride() == 0)
		{
			aiMode.text += "Default";
		}
		else if (animalScript.getPropsOverride().getAIOverride() == 1)
		{
			aiMode.text += "Idle";
		}
		else if (animalScript.getPropsOverride().getAIOverride() == 2)
		{
			aiMode.text += "Guard";
		}
		detectionDistance.text += animalScript.getPropsOverride().getMaxDetectionRange();
		hpMultiplier.text += animalScript.getPropsOverride().getHPMultiplier();
		attackMultiplier.text += animalScript.getPropsOverride().getDamageMultiplier();
		// Records the health at the moment this coroutine runs, not a value tracked later.
		initialHP.text += damageProcessor.getHealth();
		// Multipliers other than exactly 1 are shown in red to flag a changed value.
		if (animalScript.getPropsOverride().getHPMultiplier() != 1f)
		{
			hpMultiplier.color = Color.red;
		}
		if (animalScript.getPropsOverride().getDamageMultiplier() != 1f)
		{
			attackMultiplier.color = Color.red;
		}
	}

	/// <summary>
	/// Overwrites each label's text with a prefix chosen by the language code; for a code outside 1
	/// to 10 the labels keep whatever text they already had, and `init` then appends to that.
	/// </summary>
	private void initLabels()
	{
		if (GameSettings.getLanguage() == 1)
		{
			aiMode.text = "AI Mode: ";
			detectionDistance.text = "Detection Distance: ";
			hpMultiplier.text = "HP Multiplier: ";
			attackMultiplier.text = "Attack Multiplier: ";
			initialHP.text = "Starting HP: ";
			modifiedAttachedWeaponWarning.text = "Some attached weapons have \n attack multiplier not set to 1";
		}
		else if (GameSettings.getLanguage() == 2)
		{
			aiMode.text = "KI-Modus: ";
			detectionDistance.text = "Erkennungsentfernung: ";
			hpMultiplier.text = "Gesundheitsmultiplikator: ";
			attackMultiplier.text = "Angriffsmultiplikator: ";
			initialHP.text = "Gesundheit beginnen: ";
			modifiedAttachedWeaponWarning.text = "Bei einigen angehängten Waffen ist \n der Angriffsmultiplikator nicht auf 1 gesetzt";
		}
		else if (GameSettings.getLanguage() == 3)
		{
			aiMode.text = "Modo AI: ";
			detectionDistance.text = "Distancia De Detección: ";
			hpMultiplier.text = "Multiplicador De Salud: ";
			attackMultiplier.text = "Multiplicador De Ataque: ";
			initialHP.text = "Salud inicial: ";
			modifiedAttachedWeaponWarning.text = "Algunas armas adjuntas tienen un \n multiplicador de ataque no establecido en 1";
		}
		else if (GameSettings.getLanguage() == 4)
		{
			aiMode.text = "Modo AI: ";
			detectionDistance.text = "Distância De Detecção: ";
			hpMultiplier.text = "Multiplicador De Saúde: ";
			attackMultiplier.text = "Multiplicador De Ataque: ";
			initialHP.text = "Saúde inicial: ";
			modifiedAttachedWeaponWarning.text = "Algumas armas anexadas têm multiplicador \n de ataque não definido como 1";
		}
		else if (GameSettings.getLanguage() == 5)
		{
			aiMode.text = "Mode AI: ";
			detectionDistance.text = "Distance De Détection: ";
			hpMultiplier.text = "Multiplicateur De Santé: ";
			attackMultiplier.text = "Multiplicateur d'attaque: ";
			initialHP.text = "Santé de départ: ";
			modifiedAttachedWeaponWarning.text = "Certaines armes attachées ont un \n multiplicateur d'attaque non réglé sur 1";
		}
		else if (GameSettings.getLanguage() == 6)
		{
			aiMode.text = "Режим AI: ";
			detectionDistance.text = "Расстояние обнаружения: ";
			hpMultiplier.text = "Множитель здоровья: ";
			attackMultiplier.text = "Множитель атаки: ";
			initialHP.text = "Начальное здоровье: ";
			modifiedAttachedWeaponWarning.text = "Некоторое прикрепленное оружие \n имеет множитель атаки не равным 1";
		}
		else if (GameSettings.getLanguage() == 7)
		{
			aiMode.text = "AI 모드: ";
			detectionDistance.text = "감지 거리 : ";
			hpMultiplier.text = "건강 체배기 : ";
			attackMultiplier.text = "공격 승수 : ";
			initialHP.text = "시작 건강 : ";
			modifiedAttachedWeaponWarning.text = "일부 부착 된 무기는 공격 \n 배율이 1로 설정되지 않았습니다.";
		}
		else if (GameSettings.getLanguage() == 8)
		{
			aiMode.text = "AIモード: ";
			detectionDistance.text = "検出距離： ";
			hpMultiplier.text = "健康倍率： ";
			attackMultiplier.text = "攻撃倍率： ";
			initialHP.text = "健康の開始： ";
			modifiedAttachedWeaponWarning.text = "一部の付属武器の攻撃乗 \n 数が1に設定されていません";
		}
		else if (GameSettings.getLanguage() == 9)
		{
			aiMode.text = "AI模式: ";
			detectionDistance.text = "检测距离： ";
			hpMultiplier.text = "健康乘数： ";
			attackMultiplier.text = "攻击乘数： ";
			initialHP.text = "开始健康： ";
			modifiedAttachedWeaponWarning.text = "一些附带的武器的攻 \n 击乘数未设置为1";
		}
		else if (GameSettings.getLanguage() == 10)
		{
			aiMode.text = "Modalità AI: ";
			detectionDistance.text = "Distanza Di Rilevamento: ";
			hpMultiplier.text = "Moltiplicatore Di Salute: ";
			attackMultiplier.text = "Moltiplicatore d'attacco: ";
			initialHP.text = "Salute iniziale: ";
			modifiedAttachedWeaponWarning.text = "Alcune armi allegate hanno un \n moltiplicatore di attacco non impostato su 1";
		}
	}

	public void setMainScript(SandboxMainScript mainScript)
	{
		this.mainScript = mainScript;
	}

	public void setAnimalScript(IAnimal animalScript)
	{
		this.animalScript = animalScript;
	}

	public void setDamageProcessor(IDamageTakerProcessor damageProcessor)
	{
		this.damageProcessor = damageProcessor;
	}
}
