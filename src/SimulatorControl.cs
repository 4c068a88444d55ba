/*
 * Builds a project's simulation systems into OSA text files, loads them into a simulator kernel
 * and runs their simulations step by step. Build checks each VPU and writes one "VPU …" line per
 * VPU, followed by the current settings. Download requires that file and moves State to Ready.
 * Start and Step queue simulations and advance the kernel by CyclicEventInterval per step: Step
 * does one step on the caller's thread, while Start loops on a new thread. All run state (queue,
 * current simulation, step times, State, run counter) is shared between caller and background
 * thread under the sync lock. The run counter lets a pause, stop or failure make every older loop
 * return at its next check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.SystemDesk.Components.SimulatorControl.Exceptions;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.Simulations;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.Veos.Common.Components;

namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// The simulator control component that the host creates: it builds the project's simulation systems into
	/// OSA files, downloads them to the simulator kernel and runs their simulations in the background.
	/// </summary>
	public class SimulatorControl : ISimulatorControl
	{
		/// <summary>
		/// The only compiler in the board table, and also the initial DefaultHostPcCompiler.
		/// </summary>
		private const string HostPcCompiler = "Microsoft Windows C-Compiler";

		/// <summary>
		/// The TSM name of each board and its compilers; TsmBoardList and TsmCompilerList read it.
		/// </summary>
		private static readonly Dictionary<string, string[]> tsmCompilers = new Dictionary<string, string[]>
		{
			{ "WORKSPACE_HOSTPC", new[] { HostPcCompiler } },
			{ "RTK_HOSTPC", new[] { HostPcCompiler } },
			{ "PHS_HOSTPC", new[] { HostPcCompiler } },
			{ "RTI_HOSTPC", new[] { HostPcCompiler } },
		};

		/// <summary>
		/// ActiveExperiment is read afresh on each call that needs it. CreateVfbSimulationSystem
		/// adds new systems to SimulationSystems.
		/// </summary>
		private readonly Project project;
		private readonly IExperimentationSupport kernel;
		/// <summary>
		/// Root of each system's folder: &lt;outputFolder&gt;/&lt;name&gt;/&lt;name&gt;.osa, with
		/// Results beside the OSA file.
		/// </summary>
		private readonly string outputFolder;
		/// <summary>
		/// Guards all run state between API calls and the background thread. Events raised from
		/// Begin, TakeStep and EndRun fire while it is held.
		/// </summary>
		private readonly object sync = new object();
		/// <summary>
		/// Simulations still to run after the current one. Begin fills it, TakeStep takes the next
		/// at each completion, and EndRun clears it.
		/// </summary>
		private readonly Queue<Simulation> queue = new Queue<Simulation>();
		/// <summary>
		/// Every time reached across all simulations of a run, e.g. 0.1, 0.2, 0.3, 0.1, 0.2 for two
		/// simulations. It is cleared only on a fresh start, so a paused and resumed run keeps its
		/// times.
		/// </summary>
		private readonly List<double> stepTimes = new List<double>();
		/// <summary>
		/// The system last loaded into the kernel, compared by reference. Rebuilding it invalidates
		/// State, Refresh reloads it, and WriteResults uses its folder.
		/// </summary>
		private SimulationSystem downloaded;
		/// <summary>
		/// The experiment of the current or last run. Its interval takes precedence over the active
		/// experiment's.
		/// </summary>
		private Experiment experiment;
		/// <summary>
		/// The simulation being run. Its StopTime caps every step and its name appears in
		/// completion and stop messages.
		/// </summary>
		private Simulation simulation;

		/// <summary>
		/// Counts the runs, pauses and stops, so that a run that was paused or stopped takes no further step.
		/// </summary>
		private int run;

		/// <summary>
		/// Creates the component with what the host hands it.
		/// </summary>
		/// <param name="project">The host's project.</param>
		/// <param name="kernel">The simulator kernel.</param>
		/// <param name="outputFolder">The folder for generated files.</param>
		public SimulatorControl(Project project, IExperimentationSupport kernel, string outputFolder)
		{
			this.project = project;
			this.kernel = kernel;
			this.outputFolder = outputFolder;
		}

		public IExperimentationSupport ExperimentationSupport => kernel;

		/// <summary>
		/// Casts by numeric value, so KernelState and SimulationState must list their states in the
		/// same order.
		/// </summary>
		public SimulationState SimulatorKernelState => (SimulationState)kernel.State;

		/// <summary>
		/// Running while Build checks VPUs, Invalid after a failed check, and Valid or
		/// ValidNoSimulationPossible once the file is written.
		/// </summary>
		public SystemBuildStateBuildStateEnum SystemBuildState { get; private set; }

		/// <summary>
		/// Download sets Ready, Begin sets Running, PauseRun sets Paused and EndRun sets Ready.
		/// Rebuilding the downloaded system sets Invalid, which Begin refuses.
		/// </summary>
		public SimulationState State { get; private set; }

		public SimulationErrorState ErrorState { get; private set; }

		/// <summary>
		/// Also decides whether EndRun writes a results file.
		/// </summary>
		public bool GenerateSimulationLog { get; set; } = true;

		public uint DataLoggerBufferSize { get; set; } = 512;

		/// <summary>
		/// How many result files WriteResults keeps, but only when KeepAllOldResults is false. Zero
		/// deletes every file, the one just written included.
		/// </summary>
		public uint NumberOfOldSimulationResults { get; set; } = 10;

		public bool KeepAllOldResults { get; set; } = true;

		/// <summary>
		/// When true, the background loop sleeps CyclicEventInterval milliseconds between steps.
		/// Step is unaffected.
		/// </summary>
		public bool RealTimeSimulation { get; set; }

		public double RealTimePlotterWindow { get; set; } = 5;

		public bool GenerateBusMessageLog { get; set; }

		/// <summary>
		/// Used for every VPU whose Compiler is null or empty. If this is empty too, Build throws
		/// NoDefaultCompilerSpecifiedException.
		/// </summary>
		public string DefaultHostPcCompiler { get; set; } = HostPcCompiler;

		public double SimulationTime => kernel.Time;

		/// <summary>
		/// In milliseconds. With neither a run experiment nor an active experiment it is 0.
		/// </summary>
		public int CyclicEventInterval => (experiment ?? project.ActiveExperiment)?.CyclicEventInterval ?? 0;

		public IMessageHelper BuildRootMessage { get; private set; }

		/// <summary>
		/// Replaced by each Download, Refresh, Start, Step, Stop and Pause. Fail appends an
		/// exception's text to whichever one is current.
		/// </summary>
		public IMessageHelper SimulatorRootMessage { get; private set; }

		/// <summary>
		/// Info drops sub-messages while this is true. Root messages are still created and
		/// returned.
		/// </summary>
		public bool SuppressInfoMessages { get; set; }

		/// <summary>
		/// Raised only on a fresh start, not when a paused run resumes.
		/// </summary>
		public event SimulationStateEventHandler SimulationStarted;

		public event SimulationStateEventHandler SimulationPaused;

		/// <summary>
		/// Raised only when Start resumes a paused run. Resuming with Step raises nothing.
		/// </summary>
		public event SimulationStateEventHandler SimulationResumeFromPause;

		/// <summary>
		/// Raised by TakeStep for each simulation that completes with more queued, and by EndRun
		/// exactly once at the end of a run (last completion, stop or failure).
		/// </summary>
		public event SimulationFinishedEventHandler SimulationCompleted;

		/// <summary>
		/// Raised after every step, on the thread that took it. Handlers run under the sync lock,
		/// and an exception they throw ends the run through Fail.
		/// </summary>
		public event SimulationStateEventHandler CyclicNotification;

		public event SimulationProgressEventHandler SimulationProgressChanged;

		public event BuildFinishedEventHandler BuildCompleted;

		public IMessageHelper Build()
		{
			// Throws NoActiveExperimentException when the project has no active experiment.
			return Build(ActiveExperiment().SimulationSystem);
		}

		public IMessageHelper Build(SimulationSystem system)
		{
			// Created before any check, so BuildRootMessage refers to this build even when it
			// fails.
			var message = new MessageHelper("Build of simulation system '" + system.Name + "'");
			BuildRootMessage = message;
			SystemBuildState = SystemBuildStateBuildStateEnum.Running;
			// VPU lines are collected first, so a failing check leaves any existing OSA file
			// untouched.
			var lines = new List<string>();
			try
			{
				foreach (Vpu vpu in system.Vpus)
				{
					// Checks run per VPU in this order: ECU configurations, TSM, compiler. The
					// first failing VPU aborts the whole build.
					if (vpu.EcuConfigurations.Count == 0)
					{
						throw new NoEcuConfigurationReferenceForVpuException(vpu);
					}
					if (!TsmBoardList().Contains(vpu.Tsm))
					{
						throw new UnknownTsmException("VPU '" + vpu.Name + "' has the unknown TSM '" + vpu.Tsm + "'.", vpu.Tsm);
					}
					string compiler = string.IsNullOrEmpty(vpu.Compiler) ? DefaultHostPcCompiler : vpu.Compiler;
					if (string.IsNullOrEmpty(compiler))
					{
						throw new NoDefaultCompilerSpecifiedException("VPU '" + vpu.Name + "' has no compiler and no default compiler is specified.", vpu);
					}
					// For example: "VPU A; TSM RTK_HOSTPC; Compiler Microsoft Windows C-Compiler;
					// EcuConfigurations EcuA". Refresh and the kernel's Load recognise these lines
					// by their "VPU " prefix.
					lines.Add("VPU " + vpu.Name + "; TSM " + vpu.Tsm + "; Compiler " + compiler + "; EcuConfigurations " + string.Join(", ", vpu.EcuConfigurations));
					Info(message, "VPU '" + vpu.Name + "' built with " + compiler + ".");
				}
			}
			catch
			{
				// Any exception from the checks marks the build Invalid and raises BuildCompleted,
				// then the bare throw rethrows it with its stack.
				SystemBuildState = SystemBuildStateBuildStateEnum.Invalid;
				BuildCompleted?.Invoke(SystemBuildState);
				throw;
			}
			string osaFileName = GetFullyQualifiedOsaFileName(system);
			Directory.CreateDirectory(Path.GetDirectoryName(osaFileName));
			// Overwrites the file with the VPU lines followed by the seven settings lines.
			File.WriteAllLines(osaFileName, lines.Concat(Settings()));
			// The kernel still holds the old file, so Start and Step refuse with
			// SimulatorKernelStartFailedException until the system is downloaded again.
			if (system == downloaded)
			{
				State = SimulationState.Invalid;
			}
			// A system without VPUs still gets a file holding only settings.
			SystemBuildState = system.Vpus.Count == 0 ? SystemBuildStateBuildStateEnum.ValidNoSimulationPossible : SystemBuildStateBuildStateEnum.Valid;
			BuildCompleted?.Invoke(SystemBuildState);
			return message;
		}

		public IMessageHelper Build(Vpu vpu)
		{
			// Matches by Id, so another Vpu object with the same Id also counts. Every system
			// containing it is rebuilt in project order, and the last build's message is returned.
			List<SimulationSystem> systems = project.SimulationSystems.Where(system => system.Vpus.Any(other => other.Id == vpu.Id)).ToList();
			if (systems.Count == 0)
			{
				throw new VpuNotFoundException(vpu.Id);
			}
			IMessageHelper message = null;
			foreach (SimulationSystem system in systems)
			{
				message = Build(system);
			}
			return message;
		}

		public IMessageHelper Download(SimulationSystem simulationSystem)
		{
			lock (sync)
			{
				// Reloading is refused while a run is active or paused. Before any Download or
				// after a rebuild, State allows it.
				if (State == SimulationState.Running || State == SimulationState.Paused)
				{
					throw new SimulatorStateInconsistentException();
				}
				string osaFileName = BuiltOsaFileName(simulationSystem);
				IMessageHelper message = NewSimulatorMessage("Download of simulation system '" + simulationSystem.Name + "'");
				// If Load throws, downloaded and State keep their previous values.
				Load(osaFileName, message);
				downloaded = simulationSystem;
				State = SimulationState.Ready;
				return message;
			}
		}

		public IMessageHelper RefreshSimulationSystem(SimulationSystem simulationSystem)
		{
			string osaFileName = BuiltOsaFileName(simulationSystem);
			// Keeps the VPU lines and replaces the settings with current values. For example,
			// after DataLoggerBufferSize = 64 the file holds "DataLoggerBufferSize=64".
			File.WriteAllLines(osaFileName, File.ReadAllLines(osaFileName).Where(line => line.StartsWith("VPU ")).Concat(Settings()));
			IMessageHelper message = NewSimulatorMessage("Configuration of simulation system '" + simulationSystem.Name + "' refreshed");
			// Only the system the kernel holds is reloaded. Others just have their file rewritten,
			// and State is not changed.
			if (simulationSystem == downloaded)
			{
				Load(osaFileName, message);
			}
			return message;
		}

		public IMessageHelper Start()
		{
			return Start(ActiveExperiment());
		}

		public IMessageHelper Start(Experiment experiment)
		{
			// Simulations run group by group in list order. When a run is paused, Begin ignores
			// them and continues the paused run.
			return Begin(experiment, experiment.SimulationGroups.SelectMany(group => group.Simulations), experiment.Name, false);
		}

		public IMessageHelper Start(SimulationGroup simulationGroup)
		{
			// The interval comes from the active experiment, not from any experiment the group may
			// belong to.
			return Begin(ActiveExperiment(), simulationGroup.Simulations, simulationGroup.Name, false);
		}

		public IMessageHelper Start(Simulation simulation)
		{
			return Begin(ActiveExperiment(), new[] { simulation }, simulation.Name, false);
		}

		public IMessageHelper Step()
		{
			return Step(ActiveExperiment());
		}

		public IMessageHelper Step(Experiment experiment)
		{
			return Begin(experiment, experiment.SimulationGroups.SelectMany(group => group.Simulations), experiment.Name, true);
		}

		public IMessageHelper Step(SimulationGroup simulationGroup)
		{
			return Begin(ActiveExperiment(), simulationGroup.Simulations, simulationGroup.Name, true);
		}

		public IMessageHelper Step(Simulation simulation)
		{
			return Begin(ActiveExperiment(), new[] { simulation }, simulation.Name, true);
		}

		public IMessageHelper Stop()
		{
			lock (sync)
			{
				IMessageHelper message = NewSimulatorMessage("Stop at " + kernel.Time + " s");
				// Outside a run this only creates and returns the message. Inside one, EndRun
				// reports SimulationStopped at the current kernel time.
				if (State == SimulationState.Running || State == SimulationState.Paused)
				{
					EndRun(SimulationErrorState.SimulationStopped, "Simulation '" + simulation.Name + "' stopped at " + kernel.Time + " s.");
				}
				return message;
			}
		}

		public IMessageHelper Pause()
		{
			lock (sync)
			{
				// Only a Running run can pause. Because steps hold the lock, Pause waits for any
				// step in progress to finish.
				if (State != SimulationState.Running)
				{
					throw new SimulatorStateInconsistentException();
				}
				IMessageHelper message = NewSimulatorMessage("Pause at " + kernel.Time + " s");
				// Bumping the run counter makes the background loop return when it next checks,
				// even if it is sleeping right now.
				PauseRun();
				SimulationPaused?.Invoke();
				return message;
			}
		}

		public IMessageHelper CreateVfbSimulationSystem(SoftwareSystem softwareSystem)
		{
			return CreateVfbSimulationSystem(softwareSystem.Name);
		}

		public IMessageHelper CreateVfbSimulationSystem(CompositionType compositionTypeForVfbSystem)
		{
			return CreateVfbSimulationSystem(compositionTypeForVfbSystem.Name);
		}

		public IMessageHelper CreateVfbSimulationSystem(AtomicSoftwareComponentType atomicComponentTypeForVfbSystem)
		{
			return CreateVfbSimulationSystem(atomicComponentTypeForVfbSystem.Name);
		}

		/// <summary>
		/// The second system is not used; only the first system's name matters.
		/// </summary>
		IMessageHelper ISimulatorControl.CreateVfbSimulationSystem(SoftwareSystem softwareSystem, SoftwareSystem ecuSoftwareComposition)
		{
			return CreateVfbSimulationSystem(softwareSystem);
		}

		public IList<string> TsmBoardList()
		{
			// Returns a new list on each call, so callers cannot alter the table.
			return tsmCompilers.Keys.ToList();
		}

		public IList<string> TsmCompilerList(string board)
		{
			// A null board makes the dictionary throw ArgumentNullException. An unknown board
			// throws UnknownTsmException carrying the board string.
			if (!tsmCompilers.TryGetValue(board, out string[] compilers))
			{
				throw new UnknownTsmException("The TSM '" + board + "' is unknown.", board);
			}
			return compilers.ToList();
		}

		public string GetFullyQualifiedOsaFileName(SimulationSystem simulationSystem)
		{
			// For example, outputFolder "out" and system "Sys" give <current
			// directory>/out/Sys/Sys.osa. GetFullPath makes a relative folder absolute.
			return Path.GetFullPath(Path.Combine(outputFolder, simulationSystem.Name, simulationSystem.Name + ".osa"));
		}

		private Experiment ActiveExperiment()
		{
			return project.ActiveExperiment ?? throw new NoActiveExperimentException();
		}

		private IMessageHelper CreateVfbSimulationSystem(string name)
		{
			// The new VPU uses the first board in the table and one ECU configuration named like
			// the system. It is added to the project but not built.
			var vpu = new Vpu { Id = Guid.NewGuid(), Name = name, Tsm = TsmBoardList()[0] };
			vpu.EcuConfigurations.Add(name);
			var system = new SimulationSystem { Name = name };
			system.Vpus.Add(vpu);
			project.SimulationSystems.Add(system);
			return new MessageHelper("VFB simulation system '" + name + "' created");
		}

		private IEnumerable<string> Settings()
		{
			// Booleans print as True/False. The double uses the invariant culture, so 0.5 is never
			// written as "0,5".
			return new[]
			{
				"GenerateSimulationLog=" + GenerateSimulationLog,
				"DataLoggerBufferSize=" + DataLoggerBufferSize,
				"NumberOfOldSimulationResults=" + NumberOfOldSimulationResults,
				"KeepAllOldResults=" + KeepAllOldResults,
				"RealTimeSimulation=" + RealTimeSimulation,
				"RealTimePlotterWindow=" + RealTimePlotterWindow.ToString(CultureInfo.InvariantCulture),
				"GenerateBusMessageLog=" + GenerateBusMessageLog,
			};
		}

		private string BuiltOsaFileName(SimulationSystem simulationSystem)
		{
			string osaFileName = GetFullyQualifiedOsaFileName(simulationSystem);
			// Only the file's existence is checked, not whether it matches the current system.
			if (!File.Exists(osaFileName))
			{
				throw new SimulatorInitializationException("Simulation system '" + simulationSystem.Name + "' has not been built.");
			}
			return osaFileName;
		}

		private void Load(string osaFileName, IMessageHelper message)
		{
			// KernelMessages accumulates across loads, so only lines added by this load are
			// copied. For example, a second load of a one-VPU system sees known = 1 and copies the
			// single new line.
			int known = kernel.KernelMessages.Count;
			kernel.Load(osaFileName);
			foreach (string line in kernel.KernelMessages.Skip(known).ToList())
			{
				Info(message, line);
			}
		}

		private IMessageHelper NewSimulatorMessage(string text)
		{
			var message = new MessageHelper(text);
			SimulatorRootMessage = message;
			return message;
		}

		private void Info(IMessageHelper message, string text)
		{
			if (!SuppressInfoMessages)
			{
				message.Messages.Add(text);
			}
		}

		/// <summary>
		/// Starts the simulations, or resumes the paused run, and takes one step or goes on in the background.
		/// </summary>
		private IMessageHelper Begin(Experiment experiment, IEnumerable<Simulation> simulations, string name, bool step)
		{
			lock (sync)
			{
				// Start and Step are refused while running but allowed while paused, and that case
				// resumes.
				if (State == SimulationState.Running)
				{
					throw new SimulatorStateInconsistentException();
				}
				// Invalid means no download yet, or the downloaded system has been rebuilt since.
				if (State == SimulationState.Invalid)
				{
					throw new SimulatorKernelStartFailedException();
				}
				IMessageHelper message = NewSimulatorMessage((step ? "Step of '" : "Start of '") + name + "'");
				// A resume keeps the queue, current simulation, experiment, step times and error
				// state, and ignores the simulations argument.
				bool resume = State == SimulationState.Paused;
				if (!resume)
				{
					foreach (Simulation next in simulations)
					{
						queue.Enqueue(next);
					}
					// An empty simulations sequence makes Dequeue throw InvalidOperationException
					// here, before State changes.
					simulation = queue.Dequeue();
					this.experiment = experiment;
					stepTimes.Clear();
					ErrorState = SimulationErrorState.NoError;
				}
				// The new number makes any older background loop stop. Only this run's steps and
				// failures count from now on.
				int id = ++run;
				// From Ready the kernel's time restarts at 0. From Paused it keeps its time.
				kernel.Start();
				State = SimulationState.Running;
				// An exception from a handler or the first step ends the run through Fail. The
				// caller still gets the message instead of the exception.
				try
				{
					if (!resume)
					{
						SimulationStarted?.Invoke();
					}
					else if (!step)
					{
						SimulationResumeFromPause?.Invoke();
					}
					if (!step)
					{
						// A new thread per Start, bound to this run's number. Begin returns
						// without waiting for it.
						new Thread(() => RunInBackground(id)).Start();
					}
					else if (TakeStep(id))
					{
						PauseRun();
					}
				}
				catch (Exception exception)
				{
					Fail(id, exception);
				}
				return message;
			}
		}

		private void RunInBackground(int id)
		{
			try
			{
				while (true)
				{
					lock (sync)
					{
						// Each step runs under the lock, and the run number is checked first, so a
						// pause, stop or failure in between ends this loop.
						if (id != run || !TakeStep(id))
						{
							return;
						}
					}
					if (RealTimeSimulation)
					{
						// Sleeping outside the lock lets Pause and Stop get in between steps.
						Thread.Sleep(CyclicEventInterval);
					}
				}
			}
			catch (Exception exception)
			{
				lock (sync)
				{
					// Fail ignores the exception when this run is no longer current.
					Fail(id, exception);
				}
			}
		}

		/// <summary>
		/// Advances the kernel by one interval, up to the simulation's stop time, and completes the simulation there.
		/// </summary>
		/// <returns>True if the run goes on.</returns>
		private bool TakeStep(int id)
		{
			// Rounding to milliseconds removes float drift. For example, 0.2 + 0.1 gives
			// 0.30000000000000004, which rounds to 0.3 and then matches StopTime exactly. Steps
			// never pass the stop time.
			double time = Math.Min(simulation.StopTime, Math.Round(kernel.Time + CyclicEventInterval / 1000.0, 3));
			kernel.Advance(time - kernel.Time);
			stepTimes.Add(time);
			CyclicNotification?.Invoke();
			// Truncated: 0.2 of StopTime 0.3 gives 66.
			SimulationProgressChanged?.Invoke(time, (int)(100 * time / simulation.StopTime));
			// A handler may have paused, stopped or failed the run. In that case false is
			// returned, and nothing more is done.
			if (id != run || time < simulation.StopTime)
			{
				return id == run;
			}
			string completed = "Simulation '" + simulation.Name + "' completed at " + time + " s.";
			if (queue.Count == 0)
			{
				// The last simulation ends the whole run, and EndRun raises the final completion.
				EndRun(SimulationErrorState.NoError, completed);
				return false;
			}
			simulation = queue.Dequeue();
			// Stopping and restarting puts the kernel back to Ready first, so the next
			// simulation's time restarts at 0.
			kernel.Stop();
			kernel.Start();
			SimulationCompleted?.Invoke(SimulationErrorState.NoError, completed);
			return id == run;
		}

		private void PauseRun()
		{
			// Unlike EndRun, the queue and current simulation are kept for the resume.
			run++;
			kernel.Pause();
			State = SimulationState.Paused;
		}

		private void Fail(int id, Exception exception)
		{
			if (id == run)
			{
				// Appended to the latest simulator message, which for a Start is the message Start
				// returned.
				SimulatorRootMessage.Messages.Add(exception.Message);
				EndRun(SimulationErrorState.ExceptionDuringSimulation, exception.Message);
			}
		}

		private void EndRun(SimulationErrorState errorState, string message)
		{
			// Done first, so that stepping loops and late failures of this run are ignored from
			// here on.
			run++;
			queue.Clear();
			kernel.Stop();
			State = SimulationState.Ready;
			ErrorState = errorState;
			// Results are written before SimulationCompleted fires, so handlers find the file in
			// place.
			if (GenerateSimulationLog)
			{
				WriteResults();
			}
			// Raised last, so handlers already see State Ready and the final ErrorState.
			SimulationCompleted?.Invoke(errorState, message);
		}

		/// <summary>
		/// Writes the run's step times into the Results folder beside the OSA file and deletes the oldest result sets
		/// beyond NumberOfOldSimulationResults unless all are kept.
		/// </summary>
		private void WriteResults()
		{
			string folder = Path.Combine(Path.GetDirectoryName(GetFullyQualifiedOsaFileName(downloaded)), "Results");
			Directory.CreateDirectory(folder);
			// File names are UTC tick counts, bumped until unused, so two runs in the same tick do
			// not overwrite each other.
			long stamp = DateTime.UtcNow.Ticks;
			while (File.Exists(Path.Combine(folder, stamp + ".txt")))
			{
				stamp++;
			}
			File.WriteAllLines(Path.Combine(folder, stamp + ".txt"), stepTimes.Select(time => time.ToString(CultureInfo.InvariantCulture)));
			if (!KeepAllOldResults)
			{
				// Names are sorted as strings, which matches time order because current tick
				// counts have equal digit counts. Every file in the folder counts, and the newest
				// NumberOfOldSimulationResults are kept.
				foreach (string old in Directory.GetFiles(folder).OrderByDescending(file => file).Skip((int)NumberOfOldSimulationResults))
				{
					File.Delete(old);
				}
			}
		}
	}
}
