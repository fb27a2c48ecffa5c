/*
 * Declares the calls a first-run flow can make on its handler: stepping on, setting a name,
 * toggling lists, choosing a mode and closing.
 */
using Dalraro.Domain;

namespace Dalraro.App.FirstRun;

internal interface IFirstRunActions
{
    void Begin();
    void Skip();
    void EndBreath();
    void Next();
    void OpenTaskbarSettings();
    void SaveBlock();
    void SetName(string name);
    void Toggle(ReadyMadeListId list);
    void SetMode(Mode mode);
    void Done();
    void OpenDalraro();
    void Minimize();
    void Close();
}
