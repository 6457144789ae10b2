/*
 * Persists game progress as binary files under Unity's persistent data path, one file per area
 * (score, stats, upgrades, tasks, premium items, achievements, missions, practice). Each Save
 * method wraps its arguments in a [Serializable] holder class, or passes a collection as is, and
 * hands it to Save, which overwrites the file with BinaryFormatter output. Each Load method calls
 * Load and casts the result back to the type its Save counterpart wrote, so both must keep the
 * same file name and type. Reading goes through SaveDataBinder, which limits the types the
 * formatter may create; writing does not use it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class CounterSerializer {

    /// <summary>
    /// Each name is appended straight to Application.persistentDataPath with no separator, so the
    /// leading slash is what places the file inside that folder.
    /// </summary>
    private static string scoreFileName = "/sc.ccf";
    private static string statsFileName = "/st.ccf";
    private static string upgradeFileName = "/up.ccf";
    private static string taskFileName = "/ta.ccf";
    private static string premiumFileName = "/pr.ccf";
    private static string achievementFileName = "/ac.ccf";
    private static string missionFileName = "/dm.ccf";
    private static string practiceFileName = "/mg.ccf";

    public static void SaveScoreData(double sp, double cash, double lastSaveTime, float bonusLeftTime) {
        SerializableScoreData data = new SerializableScoreData {
            totalSP = sp,
            totalCash = cash,
            lastSaveTime = lastSaveTime,
            bonusLeftTime = bonusLeftTime
        };

        Save(scoreFileName, data);
    }

    /// <summary>
    /// Returns null when no score file exists yet, as every Load method here does, because Load
    /// yields null and casting null to a class or collection type gives null; callers must handle
    /// that first-run case.
    /// </summary>
    public static SerializableScoreData LoadScoreData() {
        return (SerializableScoreData)Load(scoreFileName);
    }

    public static void SaveStatsData(int totalClicks, int mostClicks, 
        Dictionary<int, int> collectedCaseCounts, int collectedCases, 
        int totalAim, int totalComp, int totalStream, int totalBonus, 
        int totalPractices, int totalMissions) {

        // The dictionary is stored by reference and serialized whole, so it reads back only if its
        // key and value types pass the binder; int pairs in a generic Dictionary do.
        SerializableStatsData data = new SerializableStatsData {
            totalClicks = totalClicks,
            mostClicksInASecond = mostClicks,
            collectedCaseCounts = collectedCaseCounts,
            collectedCases = collectedCases,
            totalAim = totalAim,
            totalCompetitive = totalComp,
            totalStream = totalStream,
            totalWatchedBonus = totalBonus,
            totalPractices = totalPractices,
            totalMissions = totalMissions
};

        Save(statsFileName, data);
    }

    public static SerializableStatsData LoadStatsData() {
        return (SerializableStatsData)Load(statsFileName);
    }

    /// <summary>
    /// The list is serialized with no holder, so LoadUpgradeData must cast back to exactly
    /// List&lt;int&gt;.
    /// </summary>
    public static void SaveUpgradeData(List<int> list) {
        Save(upgradeFileName, list);
    }

    public static List<int> LoadUpgradeData() {
        return (List<int>)Load(upgradeFileName);
    }

    public static void SavePremiumData(List<string> list) {
        Save(premiumFileName, list);
    }

    public static List<string> LoadPremiumData() {
        return (List<string>)Load(premiumFileName);
    }

    public static void SaveTaskData(Dictionary<int, double> list) {
        Save(taskFileName, list);
    }

    public static Dictionary<int, double> LoadTaskData() {
        return (Dictionary<int, double>)Load(taskFileName);
    }

    public static void SaveAchievementData(List<int> unlocked, List<int> rewarded) {
        SerializableAchievementData data = new SerializableAchievementData {
            Unlocked = unlocked,
            Rewarded = rewarded
        };
        Save(achievementFileName, data);
    }

    public static SerializableAchievementData LoadAchievementData() {
        return (SerializableAchievementData)Load(achievementFileName);
    }

    /// <summary>
    /// UserMission objects in the list are serialized with the holder, and when read back the
    /// binder accepts them only if UserMission is declared in the same assembly as
    /// CounterSerializer.
    /// </summary>
    public static void SaveMissionData(DateTime saveTime, List<UserMission> missionData, bool missionsSeen) {
        SerializableMissionData data = new SerializableMissionData {
            saveTime = saveTime,
            missionData = missionData,
            missionsSeen = missionsSeen
        };

        Save(missionFileName, data);
    }

    public static SerializableMissionData LoadMissionData() {
        return (SerializableMissionData)Load(missionFileName);
    }

    public static void SavePracticeData(int playedCount, double earnedSp, double earnedCash) {
        SerializablePracticeData data = new SerializablePracticeData {
            playedCount = playedCount,
            earnedSp = earnedSp,
            earnedCash = earnedCash
        };

        Save(practiceFileName, data);
    }

    public static SerializablePracticeData LoadPracticeData() {
        return (SerializablePracticeData)Load(practiceFileName);
    }

    /// <summary>
    /// File.Create replaces any existing file, so each call writes the whole state for that area;
    /// the using block closes the stream even if Serialize throws.
    /// </summary>
    public static void Save(string fileName, object obj) {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(Application.persistentDataPath + fileName)) {
            bf.Serialize(file, obj);
        }
    }

    /// <summary>
    /// Returns the deserialized object graph, or null when the file is absent; a binder rejection
    /// or an unreadable stream surfaces as an exception from Deserialize rather than as null.
    /// </summary>
    public static object Load(string fileName) {

        if (System.IO.File.Exists(Application.persistentDataPath + fileName)) {

            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            using (FileStream file = File.Open(Application.persistentDataPath + fileName, FileMode.Open)) {
                return bf.Deserialize(file);
            }
        }
        return null;

    }

    /// <summary>
    /// Limits reading to types from this game's assembly, the listed mscorlib primitives, strings,
    /// DateTime and TimeSpan, and anything in System.Collections.Generic from mscorlib; every other
    /// type name throws SerializationException.
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder {

        private static readonly HashSet<string> allowedSystemTypes = new HashSet<string> {
            "System.String",
            "System.Boolean",
            "System.Byte",
            "System.Int16",
            "System.Int32",
            "System.Int64",
            "System.UInt32",
            "System.UInt64",
            "System.Single",
            "System.Double",
            "System.Decimal",
            "System.DateTime",
            "System.TimeSpan"
        };

        public override Type BindToType(string assemblyName, string typeName) {
            // The stream carries full assembly names with version and key, but only the simple
            // name is compared, so a different version number alone does not reject a file.
            string shortAssemblyName = new AssemblyName(assemblyName).Name;

            bool ownType = shortAssemblyName == typeof(CounterSerializer).Assembly.GetName().Name;
            // Generic collections pass on the namespace prefix alone; for example a List<int>
            // arrives as a name beginning "System.Collections.Generic.List`1" and is accepted.
            bool allowedSystemType = shortAssemblyName == "mscorlib"
                && (typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal)
                    || allowedSystemTypes.Contains(typeName));

            if (ownType || allowedSystemType) {
                // Passing true makes Type.GetType throw instead of returning null if an approved
                // name cannot be resolved.
                return Type.GetType(typeName + ", " + assemblyName, true);
            }

            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

}

/// <summary>
/// BinaryFormatter stores these holders by field name, so renaming or retyping a field changes how
/// files written earlier are read back.
/// </summary>
[Serializable]
public class SerializableScoreData  {
    public double totalSP;
    public double totalCash;
    public double lastSaveTime;
    public float bonusLeftTime;
    public int totalWatched;
}

[Serializable]
public class SerializableStatsData {
    public int totalClicks;
    public Dictionary<int, int> collectedCaseCounts;
    public int mostClicksInASecond;
    public int collectedCases;
    public int totalAim;
    public int totalCompetitive;
    public int totalStream;
    public int totalWatchedBonus;
    public int totalPractices;
    public int totalMissions;
}

[Serializable]
public class SerializableAchievementData {
    public List<int> Unlocked;
    public List<int> Rewarded;
}

[Serializable]
public class SerializableMissionData {
    public DateTime saveTime;
    public List<UserMission> missionData;
    public bool missionsSeen;
}

[Serializable]
public class SerializablePracticeData {
    public int playedCount;
    public double earnedSp;
    public double earnedCash;
}
