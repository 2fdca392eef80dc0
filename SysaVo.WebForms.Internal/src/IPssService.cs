/*
 * Service contract for license activation and for storing state and output entries by id and user.
 * Loads report failure through errorCode, and entries can be listed by type or removed.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IPssService
    {
        void ActivateLicense(string productKey, string serial, int serverCount, bool trial);
        string SaveState(string productKey, string id, string user, byte[] state, DelayedOutputAttributes delayedOutputAttributes);
        byte[] LoadState(string id, string user, out int errorCode);
        void SaveOutput(string id, string user, string type, string mime, byte[] outputData, bool entryIsReady);
        byte[] LoadOutput(string id, string user, string type, string mime, out  int errorCode);
        string[] GetEntryTypes(string id, string user);
        void Reset();
        void RemoveEntry(string id);
        bool DelayedOutput { get; }
    }
}
