using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Dalraro.AppCore;
using Dalraro.Domain;
using Dalraro.Live.Platform;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Core;
using Windows.Management.Deployment;
using Windows.Storage.Streams;

namespace Dalraro.Live;

public sealed class AppCatalog : IAppCatalog, IDisposable
{
	const int LargestIcon = 1024;

	readonly AppCatalogOptions _options;
	readonly HashSet<AppId> _own;
	readonly Lock _lock = new();
	readonly Lazy<StaWorker> _shell = new(() => new("Dalraro app icons"));
	readonly ConcurrentDictionary<AppId, InstalledApp> _dropped = new();

	Snapshot? _snapshot;
	DateTime _built;
	Task? _refreshing;

	public AppCatalog(AppCatalogOptions? options = null)
	{
		_options = options ?? new();
		_own = [.. _options.OwnAppIds.Select(id => new AppId(id))];
	}

	/// <summary>Scan now, synchronously.</summary>
	public void Refresh()
	{
		// The scan runs outside the lock; only the swap of the finished snapshot and its time is
		// locked, so readers never see a half-built one.
		Snapshot built = Build();

		using (_lock.EnterScope())
		{
			_snapshot = built;
			_built = DateTime.UtcNow;
		}
	}

	/// <summary>Scan now, off the caller's thread. Coalesced: at most one scan is ever in flight.</summary>
	public Task RefreshAsync()
	{
		// The check and the start share the lock, so two callers arriving together get the same
		// task instead of two scans.
		using (_lock.EnterScope())
		{
			if (_refreshing is { IsCompleted: false } inFlight)
			{
				return inFlight;
			}

			return _refreshing = Task.Run(Refresh);
		}
	}

	public InstalledApp? App(AppId id) => Current.ById.TryGetValue(id, out InstalledApp? app)
		? app
		: _dropped.GetValueOrDefault(id);

	public IReadOnlyList<InstalledApp> InstalledApps() => Current.Apps;

	public IReadOnlyList<InstalledApp> Games() => Current.Games;

	/// <summary>
	/// What a started process ran, when that was a shortcut or an executable: the package that holds it,
	/// the app the scan already lists for it, or a new entry that is remembered for later lookups. An
	/// uninstaller, or a file of any other kind, produces nothing.
	/// </summary>
	public InstalledApp? AppAt(string path)
	{
		if (string.IsNullOrWhiteSpace(path))
		{
			return null;
		}

		string full;
		try
		{
			full = Path.GetFullPath(path);
		}
		catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException)
		{
			return null;
		}

		string? executable = null;
		string? display = null;
		string extension = Path.GetExtension(full);
		if (extension.Equals(".lnk", StringComparison.OrdinalIgnoreCase))
		{
			(string Path, string Arguments)? link = ShellLinks.Read(full);
			executable = link is { } target ? AppSources.Executable(target.Path, target.Arguments) : null;
			// A shortcut is named for its own file name, not for the target it points to.
			display = Path.GetFileNameWithoutExtension(full);
		}
		else if (extension.Equals(".exe", StringComparison.OrdinalIgnoreCase) && File.Exists(full))
		{
			executable = AppSources.IsUninstaller(Path.GetFileName(full)) ? null : full;
		}
		else
		{
			return null;
		}

		if (executable is null)
		{
			return null;
		}

		Snapshot snapshot = Current;
		InstalledApp? package = snapshot.PackageAt(executable);
		if (package is not null)
		{
			// The executable inside a package: the package's own app.
			return package;
		}

		AppId id = AppIds.Classic(executable);
		// Our own executables are never reported as a launched app.
		if (_own.Contains(id))
		{
			return null;
		}

		if (snapshot.ById.TryGetValue(id, out InstalledApp? known) && known.PackageFamilyName is null)
		{
			// Already described by the scan, and not as something in a package.
			return known;
		}

		InstalledApp app = new(
			id,
			display ?? AppSources.DisplayName(executable),
			executable,
			snapshot.GamePaths.Contains(executable) ? AppCategory.Games : null);
		// Kept outside the snapshot, so it is still found after later scans replace the snapshot.
		// A second launch of the same file overwrites the entry.
		_dropped[id] = app;
		return app;
	}

	public async Task<byte[]?> IconAsync(AppId id, int pixels)
	{
		ArgumentOutOfRangeException.ThrowIfLessThan(pixels, 1);
		// Requests above the largest size are clamped rather than refused; for example, 4096
		// becomes 1024. Zero or negative sizes throw.
		pixels = Math.Min(pixels, LargestIcon);
		Snapshot snapshot = Current;

		try
		{
			// Packages draw their icon from their tile; other apps draw it from the file through
			// the shell.
			if (snapshot.Entries.TryGetValue(id, out AppListEntry? entry))
			{
				using IRandomAccessStreamWithContentType stream = await entry.DisplayInfo
					.GetLogo(new(pixels, pixels))
					.OpenReadAsync()
					.AsTask()
					.ConfigureAwait(false);
				return await Png.Square(stream, pixels).ConfigureAwait(false);
			}

			if (App(id) is { Path: { } path, PackageFamilyName: null } && File.Exists(path))
			{
				// The shell icon calls run on the dedicated STA worker thread, which is created on
				// the first such request.
				Pixels? icon = await _shell.Value
					.Run(() => ShellIcons.Icon(path, pixels))
					.ConfigureAwait(false);
				return icon is null ? null : await Png.Square(icon, pixels).ConfigureAwait(false);
			}
		}
		catch (Exception ex) when (ex is ExternalException or IOException or UnauthorizedAccessException or ArgumentException or InvalidOperationException)
		{
			return null;
		}

		return null;
	}

	public void Dispose()
	{
		// The worker is only disposed if an icon request ever created it; checking first avoids
		// creating it just to dispose it.
		if (_shell.IsValueCreated)
		{
			_shell.Value.Dispose();
		}
	}

	/// <summary>The current scan, taking one first if there isn't one or it has gone stale.</summary>
	Snapshot Current
	{
		get
		{
			Snapshot? snapshot;
			bool stale;
			using (_lock.EnterScope())
			{
				snapshot = _snapshot;
				stale = DateTime.UtcNow - _built > _options.Freshness;
			}

			// Only the read of the snapshot and its age is locked; a scan can take a long time, so
			// it never runs while the lock is held.
			if (snapshot is null)
			{
				// First use: nothing has been scanned yet, so wait for the scan.
				RefreshAsync().GetAwaiter().GetResult();
				using (_lock.EnterScope())
				{
					return _snapshot!;
				}
			}

			// A stale snapshot is still returned at once; the rescan runs in the background and
			// only later callers see its result.
			if (stale)
			{
				RefreshAsync();
			}

			return snapshot;
		}
	}

	Snapshot Build()
	{
		HashSet<string> classics = AppSources.GamePaths(_options.GamesKey);
		List<PackagedApp> packages = _options.IncludePackages ? Packages(classics) : [];

		// Order matters: TryAdd keeps the first entry for an id, so packages win over shortcuts,
		// and shortcuts win over bare game paths.
		Dictionary<AppId, InstalledApp> byId = [];
		foreach (PackagedApp packaged in packages)
		{
			byId.TryAdd(packaged.App.Id, packaged.App);
		}

		foreach (InstalledApp shortcut in Shortcuts(classics, packages))
		{
			byId.TryAdd(shortcut.Id, shortcut);
		}

		// Game paths inside a package were already marked as games when the package was described,
		// so they are skipped here.
		foreach (string path in classics)
		{
			AppId id = AppIds.Classic(path);
			if (_own.Contains(id) || packages.Any(package => package.Holds(path)))
			{
				continue;
			}

			// A registered game that no shortcut listed: it is listed for itself.
			if (!byId.TryGetValue(id, out InstalledApp? known))
			{
				byId[id] = new(id, AppSources.DisplayName(path), path, AppCategory.Games);
			}
			else if (known.PackageFamilyName is null)
			{
				// Already listed from a shortcut: it is a game.
				byId[id] = known with { Category = AppCategory.Games };
			}
		}

		// Sorting falls back to the id, so names that differ only in case still come out in a
		// stable order.
		InstalledApp[] apps = [.. Sorted(byId.Values)];
		InstalledApp[] games = [.. Sorted(byId.Values.Where(app => app.Category == AppCategory.Games))];

		return new(
			[.. apps],
			[.. games],
			byId,
			// A package that declares several applications still has one tile under it, so it has one icon.
			packages.ToDictionary(package => package.App.Id, package => package.Entry),
			packages,
			classics);
	}

	static IEnumerable<InstalledApp> Sorted(IEnumerable<InstalledApp> apps) =>
		apps.OrderBy(app => app.Name, StringComparer.CurrentCultureIgnoreCase).ThenBy(app => app.Id);

	/// <summary>The packaged applications installed for the user, their folders, and which of them are games.</summary>
	List<PackagedApp> Packages(HashSet<string> gamePaths)
	{
		List<PackagedApp> result = [];

		IEnumerable<Package> packages;
		try
		{
			packages = new PackageManager().FindPackagesForUser(string.Empty);
		}
		catch (Exception ex) when (ex is ExternalException or UnauthorizedAccessException)
		{
			// If the package list can't be read at all, the scan goes on with shortcuts and game
			// paths only.
			return result;
		}

		foreach (Package package in packages)
		{
			try
			{
				// Frameworks, resources and bundles are not anything the user launches.
				if (package.IsFramework || package.IsResourcePackage || package.IsBundle)
				{
					continue;
				}

				PackageId identity = package.Id;
				// Our own package is left out, and so is any package whose id is already in the
				// list.
				if (identity.Name == _options.OwnPackageName || result.Any(known => known.App.Id == new AppId(identity.Name)))
				{
					// Us, or a package already listed.
					continue;
				}

				IReadOnlyList<AppListEntry> entries = package.GetAppListEntries();
				if (entries.Count == 0)
				{
					continue;
				}

				// A package that declares several applications still has one tile under it: name it for the
				// package, not for the first of its entries.
				string name = entries.Count == 1 ? entries[0].DisplayInfo.DisplayName : package.DisplayName;

				List<string> folders = Folders(package);
				// A package counts as a game when any registered game path lies under one of its
				// folders.
				bool game = gamePaths.Any(path => folders.Any(folder => AppSources.IsUnder(path, folder)));

				InstalledApp app = new(
					AppIds.Packaged(identity.FullName),
					string.IsNullOrWhiteSpace(name) ? identity.Name : name.Trim(),
					folders.FirstOrDefault(),
					game ? AppCategory.Games : null,
					identity.FamilyName);
				// The first entry supplies the tile used for the icon.
				result.Add(new(app, entries[0], folders));
			}
			catch (Exception ex) when (ex is ExternalException or IOException or UnauthorizedAccessException or ArgumentException)
			{
				// One package we can't describe shouldn't drop the rest of the list.
			}
		}

		return result;
	}

	/// <summary>The folders a package's contents live under, local or moved to external storage.</summary>
	static List<string> Folders(Package package)
	{
		List<string> folders = [];
		try
		{
			if (!string.IsNullOrEmpty(package.InstalledPath))
			{
				folders.Add(package.InstalledPath);
			}

			if (!string.IsNullOrEmpty(package.EffectiveExternalPath))
			{
				folders.Add(package.EffectiveExternalPath);
			}
		}
		catch (Exception ex) when (ex is ExternalException or IOException or UnauthorizedAccessException)
		{
			// A package that can't report a folder is simply judged by the ones it did report.
		}

		return folders;
	}

	/// <summary>The apps the way the player sees them: one tile per thing they'd launch.</summary>
	List<InstalledApp> Shortcuts(HashSet<string> gamePaths, List<PackagedApp> packages)
	{
		Dictionary<AppId, (InstalledApp App, bool Preferred)> best = [];

		EnumerationOptions options = new()
		{
			RecurseSubdirectories = true,
			IgnoreInaccessible = true,
			MatchCasing = MatchCasing.CaseInsensitive
		};

		// Start-menu folders that don't exist are skipped, and so are their subfolders that can't
		// be read.
		foreach (string shortcut in _options.StartMenuFolders.Where(Directory.Exists).SelectMany(folder => Files(folder, options)))
		{
			string name = Path.GetFileNameWithoutExtension(shortcut);
			if (AppSources.IsUninstaller(name))
			{
				continue;
			}

			(string Path, string Arguments)? link = ShellLinks.Read(shortcut);
			if (link is not { } target)
			{
				continue;
			}

			string? executable = AppSources.Executable(target.Path, target.Arguments);
			if (executable is null)
			{
				continue;
			}

			AppId id = AppIds.Classic(executable);
			// An executable under a package folder is left to the package's own entry.
			if (_own.Contains(id) || packages.Any(package => package.Holds(executable)))
			{
				// Us, or something the packages already list.
				continue;
			}

			bool preferred = !string.IsNullOrWhiteSpace(target.Arguments);
			// Tuples compare item by item, with false before true. An entry already held is kept
			// when it has no arguments and the new one has some, or when both agree on that and
			// its name is no longer. Ties keep the first one found. For example, "Foo" with no
			// arguments beats "Foo Launcher" with arguments.
			if (best.TryGetValue(id, out (InstalledApp App, bool Preferred) known)
				&& (known.Preferred, known.App.Name.Length).CompareTo((preferred, name.Length)) <= 0)
			{
				continue;
			}

			best[id] = (new(id, name, executable, gamePaths.Contains(executable) ? AppCategory.Games : null), preferred);
		}

		return [.. best.Values.Select(entry => entry.App)];
	}

	static List<string> Files(string folder, EnumerationOptions options)
	{
		List<string> files = [];
		try
		{
			files.AddRange(Directory.EnumerateFiles(folder, "*.lnk", options));
		}
		catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
		{
			// An unreadable corner of the start menu shouldn't empty the rest of it.
		}

		return files;
	}

	/// <summary>An installed package, with where its contents live, for telling paths apart from packages.</summary>
	sealed record PackagedApp(InstalledApp App, AppListEntry Entry, List<string> Folders)
	{
		/// <summary>Whether <paramref name="path"/> lies under one of the package's folders.</summary>
		public bool Holds(string path) => Folders.Any(folder => AppSources.IsUnder(path, folder));
	}

	/// <summary>What one scan found, kept until it goes stale.</summary>
	sealed record Snapshot(
		ImmutableArray<InstalledApp> Apps,
		ImmutableArray<InstalledApp> Games,
		Dictionary<AppId, InstalledApp> ById,
		Dictionary<AppId, AppListEntry> Entries,
		List<PackagedApp> Packages,
		HashSet<string> GamePaths)
	{
		/// <summary>
		/// The installed package whose contents are on <paramref name="path"/>, whether or not its manifest
		/// declares an application at it.
		/// </summary>
		public InstalledApp? PackageAt(string path) =>
			Packages.FirstOrDefault(package => package.Holds(path))?.App;
	}
}
