// Stand-in for the Steamworks.NET binding and its SteamManager: Steam is not running here, so nothing
// initialises, no Steam ID is had, every request fails and no callback is ever delivered.
using System;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8,
    }

    public struct AppId_t
    {
        internal uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        internal ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
    }

    // 64-bit Steam ID: bits 0-31 account number, 32-51 instance, 52-55 account type, 56-63 universe.
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }

        // A usable ID names an account type and a universe (0 is "invalid" for both) and, for an
        // individual (type 1), a non-zero account number.
        public bool IsValid()
        {
            uint accountType = (uint)((m_SteamID >> 52) & 0xF);
            uint universe = (uint)(m_SteamID >> 56);
            uint accountId = (uint)(m_SteamID & 0xFFFFFFFF);
            if (accountType == 0 || universe == 0) return false;
            if (accountType == 1 && accountId == 0) return false;
            return true;
        }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    // Registration of a handler for one kind of Steam callback. With no Steam client there is no
    // callback pump, so the handler is never called and is not kept.
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        Callback() { }

        public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(); }
    }

    public static class SteamAPI
    {
        // True would mean "Steam is relaunching the game through its client, quit now". No client is
        // here to relaunch it, so the game is never told to quit.
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }
    }

    public static class SteamUtils
    {
        // No client, no running app: the invalid app ID 0.
        public static AppId_t GetAppID() { return new AppId_t(0); }
    }

    public static class SteamUser
    {
        // No one is logged in: the nil ID, which IsValid rejects.
        public static CSteamID GetSteamID() { return new CSteamID(0); }
    }

    public static class SteamUserStats
    {
        // Each request fails, as Steam answers when no user is logged in.
        public static bool RequestCurrentStats() { return false; }
        public static bool SetAchievement(string pchName) { return false; }
        public static bool StoreStats() { return false; }
    }
}

// Stand-in for the SteamManager component that starts Steam: Steam never starts here.
public static class SteamManager
{
    public static bool Initialized { get { return false; } }
}
