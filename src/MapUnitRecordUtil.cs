/*
 * Reads and writes typed properties of a sandbox map unit record, all kept as integers in the
 * record's props table under small integer keys. Floats are stored as fixed-point values and
 * rounded on write: multipliers are scaled by 100, while scales, delays and weapon transforms are
 * scaled by 100000. Bools are stored as 1 or 0. Every getter first writes its default into props
 * when the key is missing, so reading a property also adds it. Attached weapons use a run of
 * eleven keys per weapon starting at 100.
 */
using System.Collections.Generic;
using UnityEngine;


public class MapUnitRecordUtil {
    /// <summary>
    /// Keys for living units. Key numbers repeat across the sections below, so one slot means
    /// different things for units, buildings, weapons and landscape pieces, and each group is only
    /// meaningful on records of its own kind.
    /// </summary>
    static readonly int AI_OVERRIDE_KEY              = 0;
    static readonly int MAX_DETECTION_RANGE_KEY      = 1;
    static readonly int HP_MULTIPLIER_KEY            = 2;
    static readonly int DAMAGE_MULTIPLIER_KEY        = 3;
    static readonly int ANIM_SCALE_KEY               = 4;

    /// <summary>
    /// Building keys; the spawner keys continue from 2, so they do not collide with these two.
    /// </summary>
    static readonly int IS_STATIC_KEY                = 0;
    static readonly int BUILDING_SCALE_KEY           = 1;

    static readonly int SPAWNER_TEAM_KEY             = 2;
    static readonly int SPAWNER_PREFAB_INDEX_KEY     = 3;
    static readonly int TOTAL_COUNT_KEY              = 4;
    static readonly int MAX_SIMULTANEOUSLY_KEY       = 5;
    static readonly int MAX_TEAM_COUNT_KEY           = 6;
    static readonly int INITIAL_DELAY_KEY            = 7;
    static readonly int DELAY_KEY                    = 8;
    static readonly int REMOVE_CORPSES_KEY           = 9;
    static readonly int CAN_DEACTIVATED_KEY          = 10;
    static readonly int SPAWNER_AI_MODE_KEY          = 11;
    static readonly int SPAWNER_DETECTION_DISTANCE_KEY = 12;
    static readonly int SPAWNER_HP_MULTI_KEY         = 13;
    static readonly int SPAWNER_DAMAGE_MULTI_KEY     = 14;

    /// <summary>
    /// Weapon and landscape keys restart at 0 and share slots with the unit and building keys.
    /// </summary>
    static readonly int WEAPON_SCALE_KEY             = 0;
    static readonly int BULLET_COUNT_KEY             = 1;

    static readonly int LANDSCAPE_SCALE_KEY          = 0;

    // ***** ALIVE UNIT PROPERTIES *****

    public static int getAIOverride(SandBoxMap.MapUnitRecord record) {
        // A missing key is filled with the default 0 before reading, which also stores it in
        // props.
        if (!record.props.ContainsKey(AI_OVERRIDE_KEY)) {
            record.props[AI_OVERRIDE_KEY] = 0;
        }
        return record.props[AI_OVERRIDE_KEY];
    }

    /// <summary>
    /// Setters take the record by ref and overwrite the key with the given value; no range is
    /// applied.
    /// </summary>
    public static void setAIOverride(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[AI_OVERRIDE_KEY] = value;
    }

    public static int getMaxDetectionRange(SandBoxMap.MapUnitRecord record) {
        // Detection range is a plain integer with default 100 and no scaling.
        if (!record.props.ContainsKey(MAX_DETECTION_RANGE_KEY)) {
            record.props[MAX_DETECTION_RANGE_KEY] = 100;
        }
        return record.props[MAX_DETECTION_RANGE_KEY];
    }

    public static void setMaxDetectionRange(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[MAX_DETECTION_RANGE_KEY] = value;
    }

    public static float getHPMultiplier(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(HP_MULTIPLIER_KEY)) {
            // Default 100 reads back as 1.0.
            record.props[HP_MULTIPLIER_KEY] = 100;
        }
        // Two decimal places of precision: a stored 150 reads as 1.5.
        return record.props[HP_MULTIPLIER_KEY] / 100f;
    }

    public static void setHPMultiplier(ref SandBoxMap.MapUnitRecord record,
            float value) {
        // Rounds to the nearest hundredth: 1.234 becomes 123 and later reads as 1.23.
        record.props[HP_MULTIPLIER_KEY] = Mathf.RoundToInt(value * 100);
    }

    public static float getDamageMultiplier(
            SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(DAMAGE_MULTIPLIER_KEY)) {
            record.props[DAMAGE_MULTIPLIER_KEY] = 100;
        }
        // Same hundredths encoding as HP: 0.5 is stored as 50.
        return record.props[DAMAGE_MULTIPLIER_KEY] / 100f;
    }

    public static void setDamageMultiplier(ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[DAMAGE_MULTIPLIER_KEY] = Mathf.RoundToInt(value * 100);
    }

    public static float getAnimScale(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(ANIM_SCALE_KEY)) {
            // Default 100000 reads back as a scale of 1.0.
            record.props[ANIM_SCALE_KEY] = 100000;
        }
        return record.props[ANIM_SCALE_KEY] / 100000f;
    }

    public static void setAnimScale(ref SandBoxMap.MapUnitRecord record,
            float value) {
        // Five decimal places: 0.75 is stored as 75000. The scaled value has to fit an int, so
        // magnitudes up to about 21474 can be held.
        record.props[ANIM_SCALE_KEY] = Mathf.RoundToInt(value * 100000);
    }

    /// <summary>
    /// Rebuilds the weapon list from consecutive 11-key blocks starting at 100, stopping at the
    /// first block whose first key is absent. With two weapons the blocks are 100-110 and 111-121,
    /// and the loop ends when it finds no key 122. The offsets must match those written by
    /// setAttachedWeapons.
    /// </summary>
    public static List<AttachedWeaponInfo> getAttachedWeapons(
            SandBoxMap.MapUnitRecord record) {
        List<AttachedWeaponInfo> weapons = new List<AttachedWeaponInfo>();
        int key = 100;
        // Only the first key of each block is tested; the other ten are read directly.
        while (record.props.ContainsKey(key)) {
            // Block layout: offset 0 is the prefab index, 1 the scale, 2 the damage multiplier,
            // 3-5 local position x, y, z, and 6-9 local rotation x, y, z, w, all fixed-point over
            // 100000. Offset 10 is the parent rigid body index as a plain integer.
            weapons.Add(new AttachedWeaponInfo(
                record.props[key],
                record.props[key + 1] / 100000f,
                record.props[key + 2] / 100000f,
                new Vector3(
                    record.props[key + 3] / 100000f,
                    record.props[key + 4]/ 100000f,
                    record.props[key + 5] / 100000f),
                new Quaternion(
                    record.props[key + 6] / 100000f,
                    record.props[key + 7] / 100000f,
                    record.props[key + 8] / 100000f,
                    record.props[key + 9] / 100000f),
                record.props[key + 10] 
            ));
            key += 11;
        }
        return weapons;
    }

    /// <summary>
    /// Writes each weapon from the ordered dictionary's values, in their stored order, into the
    /// same 11-key blocks, so that order becomes the order getAttachedWeapons returns.
    /// </summary>
    public static void setAttachedWeapons(
                ref SandBoxMap.MapUnitRecord record,
                System.Collections.Specialized.OrderedDictionary attachedWeapons) {
        int key = 100;
        foreach(AttachedWeaponInfo weaponInfo in attachedWeapons.Values) {
            record.props[key]              = weaponInfo.WeaponPrefabIndex;
            record.props[key + 1]          = Mathf.RoundToInt(weaponInfo.Scale * 100000);
            record.props[key + 2]          = Mathf.RoundToInt(weaponInfo.DamageMultiplier * 100000);
            record.props[key + 3]          =
                Mathf.RoundToInt(weaponInfo.LocalPosition.x * 100000);
            record.props[key + 4]          =
                Mathf.RoundToInt(weaponInfo.LocalPosition.y * 100000);
            record.props[key + 5]          =
                Mathf.RoundToInt(weaponInfo.LocalPosition.z * 100000);
            // For a unit quaternion each component lies in -1..1, so it is stored in
            // -100000..100000.
            record.props[key + 6]          =
                Mathf.RoundToInt(weaponInfo.LocalRotation.x * 100000);
            record.props[key + 7]          =
                Mathf.RoundToInt(weaponInfo.LocalRotation.y * 100000);
            record.props[key + 8]          =
                Mathf.RoundToInt(weaponInfo.LocalRotation.z * 100000);
            record.props[key + 9]          =
                Mathf.RoundToInt(weaponInfo.LocalRotation.w * 100000);
            // The index stays unscaled, matching the plain read at offset 10.
            record.props[key + 10]         = weaponInfo.ParentRigidBodyIndex;

            key += 11;
        }
    }

    // ***** BUILDING PROPERTIES *****

    public static bool getIsStatic(SandBoxMap.MapUnitRecord record) {
        // A missing flag defaults to not static.
        if (!record.props.ContainsKey(IS_STATIC_KEY)) {
            record.props[IS_STATIC_KEY] = 0;
        }
        // Only exactly 1 counts as true; any other stored number reads as false.
        return record.props[IS_STATIC_KEY] == 1;
    }

    public static void setIsStatic(ref SandBoxMap.MapUnitRecord record,
            bool value) {
        if (value) {
            record.props[IS_STATIC_KEY] = 1;
        } else {
            record.props[IS_STATIC_KEY] = 0;
        }
    }

    public static float getBuildingScale(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(BUILDING_SCALE_KEY)) {
            record.props[BUILDING_SCALE_KEY] = 100000;
        }
        return record.props[BUILDING_SCALE_KEY] / 100000f;
    }

    public static void setBuildingScale(ref SandBoxMap.MapUnitRecord record,
            float value) {
        // Same five-decimal encoding as the animation scale: 2 is stored as 200000.
        record.props[BUILDING_SCALE_KEY] = Mathf.RoundToInt(value * 100000);
    }

    // ***** SPAWNER PROPERTIES *****

    public static int getSpawnerTeam(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(SPAWNER_TEAM_KEY)) {
            record.props[SPAWNER_TEAM_KEY] = 0;
        }
        return record.props[SPAWNER_TEAM_KEY];
    }

    public static void setSpawnerTeam(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[SPAWNER_TEAM_KEY] = value;
    }

    public static int getSpawnerPrefabIndex(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(SPAWNER_PREFAB_INDEX_KEY)) {
            record.props[SPAWNER_PREFAB_INDEX_KEY] = 0;
        }
        return record.props[SPAWNER_PREFAB_INDEX_KEY];
    }

    public static void setSpawnerPrefabIndex(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[SPAWNER_PREFAB_INDEX_KEY] = value;
    }

    public static int getSpawnerTotalCount(SandBoxMap.MapUnitRecord record) {
        // Count properties default to 0 when missing.
        if (!record.props.ContainsKey(TOTAL_COUNT_KEY)) {
            record.props[TOTAL_COUNT_KEY] = 0;
        }
        return record.props[TOTAL_COUNT_KEY];
    }

    public static void setSpawnerTotalCount(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[TOTAL_COUNT_KEY] = value;
    }

    public static int getMaxSimultaneous(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(MAX_SIMULTANEOUSLY_KEY)) {
            record.props[MAX_SIMULTANEOUSLY_KEY] = 0;
        }
        return record.props[MAX_SIMULTANEOUSLY_KEY];
    }

    public static void setMaxSimultaneous(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[MAX_SIMULTANEOUSLY_KEY] = value;
    }

    public static int getMaxTeamCount(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(MAX_TEAM_COUNT_KEY)) {
            record.props[MAX_TEAM_COUNT_KEY] = 0;
        }
        return record.props[MAX_TEAM_COUNT_KEY];
    }

    public static void setMaxTeamCount(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[MAX_TEAM_COUNT_KEY] = value;
    }

    public static float getInitialDelay(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(INITIAL_DELAY_KEY)) {
            // Delays default to 100000, that is 1.0, and keep five decimal places; 2.5 is stored
            // as 250000.
            record.props[INITIAL_DELAY_KEY] = 100000;
        }
        return record.props[INITIAL_DELAY_KEY] / 100000f;
    }

    public static void setInitialDelay(ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[INITIAL_DELAY_KEY] = Mathf.RoundToInt(value * 100000);
    }

    public static float getDelay(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(DELAY_KEY)) {
            record.props[DELAY_KEY] = 100000;
        }
        return record.props[DELAY_KEY] / 100000f;
    }

    public static void setDelay(ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[DELAY_KEY] = Mathf.RoundToInt(value * 100000);
    }

    public static bool getRemoveCorpses(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(REMOVE_CORPSES_KEY)) {
            // Unlike the other flags, corpse removal defaults to true.
            record.props[REMOVE_CORPSES_KEY] = 1;
        }
        return record.props[REMOVE_CORPSES_KEY] == 1;
    }

    public static void setRemoveCorpses(ref SandBoxMap.MapUnitRecord record,
            bool value) {
        // Writes 1 or 0 so the getter's equality test reads the flag back exactly.
        if (value) {
            record.props[REMOVE_CORPSES_KEY] = 1;
        } else {
            record.props[REMOVE_CORPSES_KEY] = 0;
        }
    }

    public static bool getCanBeDeactivated(
            SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(CAN_DEACTIVATED_KEY)) {
            // Defaults to false.
            record.props[CAN_DEACTIVATED_KEY] = 0;
        }
        return record.props[CAN_DEACTIVATED_KEY] == 1;
    }

    public static void setCanBeDeactivated(ref SandBoxMap.MapUnitRecord record,
            bool value) {
        if (value) {
            record.props[CAN_DEACTIVATED_KEY] = 1;
        } else {
            record.props[CAN_DEACTIVATED_KEY] = 0;
        }
    }

    public static int getSpawnerAIOverride(
            SandBoxMap.MapUnitRecord record) {
        // Kept under the spawner's own key 11 rather than the unit key 0 used by getAIOverride.
        if (!record.props.ContainsKey(SPAWNER_AI_MODE_KEY)) {
            record.props[SPAWNER_AI_MODE_KEY] = 0;
        }
        return record.props[SPAWNER_AI_MODE_KEY];
    }

    public static void setSpawnerAIOverride(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[SPAWNER_AI_MODE_KEY] = value;
    }

    public static int getSpawnerMaxDetectionRange(
            SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(SPAWNER_DETECTION_DISTANCE_KEY)) {
            // A plain integer with default 100, like the unit detection range.
            record.props[SPAWNER_DETECTION_DISTANCE_KEY] = 100;
        }
        return record.props[SPAWNER_DETECTION_DISTANCE_KEY];
    }

    public static void setSpawnerMaxDetectionRange(
                ref SandBoxMap.MapUnitRecord record,
                int value) {
        record.props[SPAWNER_DETECTION_DISTANCE_KEY] = value;
    }

    public static float getSpawnerHPMultiplier(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(SPAWNER_HP_MULTI_KEY)) {
            // Same hundredths encoding as the unit HP multiplier: default 100 reads as 1.0.
            record.props[SPAWNER_HP_MULTI_KEY] = 100;
        }
        return record.props[SPAWNER_HP_MULTI_KEY] / 100f;
    }

    public static void setSpawnerHPMultiplier(ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[SPAWNER_HP_MULTI_KEY] = Mathf.RoundToInt(value * 100);
    }

    public static float getSpawnerDamageMultiplier(
            SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(SPAWNER_DAMAGE_MULTI_KEY)) {
            record.props[SPAWNER_DAMAGE_MULTI_KEY] = 100;
        }
        return record.props[SPAWNER_DAMAGE_MULTI_KEY] / 100f;
    }

    public static void setSpawnerDamageMultiplier(
            ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[SPAWNER_DAMAGE_MULTI_KEY] = Mathf.RoundToInt(value * 100);
    }

    // ***** WEAPON PROPERTIES *****

    public static float getWeaponScale(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(WEAPON_SCALE_KEY)) {
            // Weapon scale uses key 0, the same slot as a unit's AI override and a building's
            // static flag.
            record.props[WEAPON_SCALE_KEY] = 100000;
        }
        return record.props[WEAPON_SCALE_KEY] / 100000f;
    }

    public static void setWeaponScale(ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[WEAPON_SCALE_KEY] = Mathf.RoundToInt(value * 100000);
    }

    public static int getBulletCount(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(BULLET_COUNT_KEY)) {
            // Bullet count is a plain integer defaulting to 0.
            record.props[BULLET_COUNT_KEY] = 0;
        }
        return record.props[BULLET_COUNT_KEY];
    }

    public static void setBulletCount(ref SandBoxMap.MapUnitRecord record,
            int value) {
        record.props[BULLET_COUNT_KEY] = value;
    }

    // ***** LANDSCAPE PROPERTIES *****

    public static float getLandscapeUnitScale(SandBoxMap.MapUnitRecord record) {
        if (!record.props.ContainsKey(LANDSCAPE_SCALE_KEY)) {
            // Landscape scale is key 0 as well, with a default of 1.0 at the 100000 scale.
            record.props[LANDSCAPE_SCALE_KEY] = 100000;
        }
        return record.props[LANDSCAPE_SCALE_KEY] / 100000f;
    }

    public static void setLandscapeUnitScale(ref SandBoxMap.MapUnitRecord record,
            float value) {
        record.props[LANDSCAPE_SCALE_KEY] = Mathf.RoundToInt(value * 100000);
    }

}
