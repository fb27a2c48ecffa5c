using System.Globalization;
using System.Security;
using System.Xml;

namespace Dalraro.Live.Platform;

/// <summary>
/// The two scheduled tasks that keep Dalraro running through a commitment, as Task Scheduler XML:
/// Start, which starts the app on demand, and Watcher, which runs the watcher at every logon and
/// then every <c>repeat</c>.
/// </summary>
internal static class WatcherTasks
{
    /// <summary>Starts <paramref name="appPath"/> with <paramref name="arguments"/> for the user, when asked.</summary>
    public static string Start(string folder, string appPath, string arguments, string sid) =>
        Task(folder, "Start", sid, "", appPath, arguments);

    /// <summary>Runs the watcher at logon and every <paramref name="repeat"/> after, one at a time.</summary>
    public static string Watcher(string folder, string watcherPath, string sid, TimeSpan repeat) =>
        Task(folder, "Watcher", sid,
            $"""
                <LogonTrigger><UserId>{Escape(sid)}</UserId></LogonTrigger>
                <TimeTrigger>
                  <StartBoundary>2000-01-01T00:00:00</StartBoundary>
                  <Repetition><Interval>{XmlConvert.ToString(repeat)}</Interval></Repetition>
                </TimeTrigger>
            """,
            watcherPath, "");

    private static string Task(string folder, string name, string sid, string triggers, string command, string arguments) =>
        $"""
        <?xml version="1.0" encoding="UTF-16"?>
        <Task version="1.2" xmlns="http://schemas.microsoft.com/windows/2004/02/mit/task">
          <RegistrationInfo><URI>{Escape(ScheduledTasks.Normalize(folder) + "\\" + name)}</URI></RegistrationInfo>
          <Triggers>{triggers}</Triggers>
          <Principals>
            <Principal id="Author"><UserId>{Escape(sid)}</UserId><LogonType>InteractiveToken</LogonType><RunLevel>LeastPrivilege</RunLevel></Principal>
          </Principals>
          <Settings>
            <MultipleInstancesPolicy>IgnoreNew</MultipleInstancesPolicy>
            <DisallowStartIfOnBatteries>false</DisallowStartIfOnBatteries>
            <StopIfGoingOnBatteries>false</StopIfGoingOnBatteries>
            <AllowStartOnDemand>true</AllowStartOnDemand>
            <ExecutionTimeLimit>PT0S</ExecutionTimeLimit>
            <Hidden>true</Hidden>
          </Settings>
          <Actions Context="Author">
            <Exec><Command>{Escape(command)}</Command><Arguments>{Escape(arguments)}</Arguments></Exec>
          </Actions>
        </Task>
        """;

    private static string Escape(string text) => SecurityElement.Escape(text) ?? "";
}
