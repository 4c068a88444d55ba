/*
 * xUnit tests of SimulatorControl against a SimServer kernel. Each test gets a fresh instance with
 * a unique temp folder, which Dispose deletes. The project has system "Sys" with one VPU "A" on
 * RTK_HOSTPC, and an experiment "Exp" with a 100 ms interval whose group runs S1 (0.3 s) and then
 * S2 (0.2 s). Every event is recorded as text into a shared list. A semaphore released per
 * SimulationCompleted lets tests wait for runs on the background thread.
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
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.Veos.Common.Components;
using Xunit;

namespace torneTec.SystemDesk.Components.SimulatorControl.Tests
{
	public class SimulatorControlTests : IDisposable
	{
		/// <summary>
		/// A unique folder per test instance keeps tests from seeing each other's OSA and result
		/// files.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly Project project = new Project();
		private readonly SimServer kernel = new SimServer();
		private readonly SimulationSystem system = new SimulationSystem { Name = "Sys" };
		private readonly Vpu vpu = new Vpu { Id = Guid.NewGuid(), Name = "A", Tsm = "RTK_HOSTPC" };
		private readonly List<string> events = new List<string>();
		/// <summary>
		/// Counts completions, since Start returns before its background run ends.
		/// </summary>
		private readonly SemaphoreSlim completed = new SemaphoreSlim(0);
		private readonly SimulatorControl control;

		public SimulatorControlTests()
		{
			// Event texts such as "Progress 0.1 33" format doubles with the current culture. The
			// default thread culture also covers the background run thread.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			vpu.EcuConfigurations.Add("EcuA");
			system.Vpus.Add(vpu);
			project.SimulationSystems.Add(system);
			var group = new SimulationGroup { Name = "G" };
			group.Simulations.Add(new Simulation { Name = "S1", StopTime = 0.3 });
			group.Simulations.Add(new Simulation { Name = "S2", StopTime = 0.2 });
			project.ActiveExperiment = new Experiment { Name = "Exp", SimulationSystem = system, CyclicEventInterval = 100 };
			project.ActiveExperiment.SimulationGroups.Add(group);
			control = new SimulatorControl(project, kernel, folder);
			control.SimulationStarted += () => Record("Started");
			control.SimulationPaused += () => Record("Paused");
			control.SimulationResumeFromPause += () => Record("Resumed");
			control.CyclicNotification += () => Record("Cyclic");
			control.SimulationProgressChanged += (time, percent) => Record("Progress " + time + " " + percent);
			// Released after recording, so a waiting test always finds the event in the list.
			control.SimulationCompleted += (errorState, message) => { Record(errorState + " " + message); completed.Release(); };
			control.BuildCompleted += buildState => Record("Build " + buildState);
		}

		public void Dispose()
		{
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// Locked because handlers also run on the background thread.
		/// </summary>
		private void Record(string text)
		{
			lock (events)
			{
				events.Add(text);
			}
		}

		/// <summary>
		/// Build writes the OSA file that Download requires.
		/// </summary>
		private void Download()
		{
			control.Build(system);
			control.Download(system);
		}

		private void WaitForCompletions(int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Each completion must arrive within 10 s, or the test fails instead of hanging.
				Assert.True(completed.Wait(TimeSpan.FromSeconds(10)));
			}
		}

		private string Osa => Path.Combine(folder, "Sys", "Sys.osa");

		[Fact]
		public void SettingsHaveTheirDefaultsAndGoIntoTheOsaFile()
		{
			Assert.True(control.GenerateSimulationLog);
			Assert.Equal(512u, control.DataLoggerBufferSize);
			Assert.Equal(10u, control.NumberOfOldSimulationResults);
			Assert.True(control.KeepAllOldResults);
			Assert.False(control.RealTimeSimulation);
			Assert.Equal(5, control.RealTimePlotterWindow);
			Assert.False(control.GenerateBusMessageLog);
			Assert.Equal("Microsoft Windows C-Compiler", control.DefaultHostPcCompiler);
			Assert.False(control.SuppressInfoMessages);
			control.Build(system);
			// Skip(1) skips the single VPU line. Settings follow in their fixed order.
			Assert.Equal(new[] { "GenerateSimulationLog=True", "DataLoggerBufferSize=512", "NumberOfOldSimulationResults=10", "KeepAllOldResults=True", "RealTimeSimulation=False", "RealTimePlotterWindow=5", "GenerateBusMessageLog=False" }, File.ReadAllLines(Osa).Skip(1));
		}

		[Fact]
		public void BoardsAndCompilersComeFromOneTable()
		{
			Assert.Equal(new[] { "WORKSPACE_HOSTPC", "RTK_HOSTPC", "PHS_HOSTPC", "RTI_HOSTPC" }, control.TsmBoardList());
			Assert.All(control.TsmBoardList(), board => Assert.Equal(new[] { "Microsoft Windows C-Compiler" }, control.TsmCompilerList(board)));
			Assert.Equal("NO_BOARD", Assert.Throws<UnknownTsmException>(() => control.TsmCompilerList("NO_BOARD")).TsmString);
		}

		[Fact]
		public void OsaFileLiesInTheSystemsFolder()
		{
			Assert.Equal(Osa, control.GetFullyQualifiedOsaFileName(system));
		}

		[Fact]
		public void BuildWritesTheOsaFileAndReportsEachVpu()
		{
			IMessageHelper message = control.Build();
			Assert.Equal("Build of simulation system 'Sys'", message.RootMessage);
			Assert.Same(message, control.BuildRootMessage);
			Assert.Equal(new[] { "VPU 'A' built with Microsoft Windows C-Compiler." }, message.Messages);
			Assert.Equal("VPU A; TSM RTK_HOSTPC; Compiler Microsoft Windows C-Compiler; EcuConfigurations EcuA", File.ReadAllLines(Osa)[0]);
			Assert.Equal(SystemBuildStateBuildStateEnum.Valid, control.SystemBuildState);
			Assert.Equal(new[] { "Build Valid" }, events);
			control.Download(system);
			// Rebuilding the downloaded system through its VPU makes State Invalid.
			control.Build(vpu);
			Assert.Equal(SimulationState.Invalid, control.State);
			Assert.Throws<VpuNotFoundException>(() => control.Build(new Vpu { Id = Guid.NewGuid() }));
			// A system without VPUs builds, but yields ValidNoSimulationPossible.
			control.Build(new SimulationSystem { Name = "Empty" });
			Assert.Equal(SystemBuildStateBuildStateEnum.ValidNoSimulationPossible, control.SystemBuildState);
			project.ActiveExperiment = null;
			Assert.Throws<NoActiveExperimentException>(() => control.Build());
		}

		[Fact]
		public void BuildChecksEachVpu()
		{
			vpu.Tsm = "NO_BOARD";
			Assert.Equal("NO_BOARD", Assert.Throws<UnknownTsmException>(() => control.Build(system)).TsmString);
			Assert.Equal(SystemBuildStateBuildStateEnum.Invalid, control.SystemBuildState);
			vpu.Tsm = "RTI_HOSTPC";
			// With an empty default and no compiler of its own, the VPU fails the compiler check.
			control.DefaultHostPcCompiler = "";
			Assert.Same(vpu, Assert.Throws<NoDefaultCompilerSpecifiedException>(() => control.Build(system)).Vpu);
			vpu.Compiler = "Own compiler";
			// The ECU check comes first, so it fails even though a compiler is now set.
			vpu.EcuConfigurations.Clear();
			Assert.Throws<NoEcuConfigurationReferenceForVpuException>(() => control.Build(system));
			Assert.Equal(new[] { "Build Invalid", "Build Invalid", "Build Invalid" }, events);
			// Every build failed before writing, so no file exists.
			Assert.False(File.Exists(Osa));
		}

		[Fact]
		public void RefreshRewritesTheSettingsAndReloadsTheDownloadedSystem()
		{
			Assert.Throws<SimulatorInitializationException>(() => control.RefreshSimulationSystem(system));
			Download();
			control.DataLoggerBufferSize = 64;
			control.RefreshSimulationSystem(system);
			string[] lines = File.ReadAllLines(Osa);
			Assert.StartsWith("VPU A;", lines[0]);
			Assert.Contains("DataLoggerBufferSize=64", lines);
			// One "Loaded" line from Download and one from the reload that Refresh makes.
			Assert.Equal(2, kernel.KernelMessages.Count);
		}

		[Fact]
		public void DownloadLoadsTheOsaFileIntoTheKernel()
		{
			Assert.Throws<SimulatorInitializationException>(() => control.Download(system));
			// Before any load, the kernel is in its initial Invalid state.
			Assert.Equal(SimulationState.Invalid, control.SimulatorKernelState);
			Download();
			Assert.Equal(SimulationState.Ready, control.State);
			Assert.Equal(SimulationState.Ready, control.SimulatorKernelState);
			Assert.Equal(0, control.SimulationTime);
			Assert.Equal("Download of simulation system 'Sys'", control.SimulatorRootMessage.RootMessage);
			Assert.Equal(new[] { "Loaded " + File.ReadAllLines(Osa)[0] }, control.SimulatorRootMessage.Messages);
		}

		[Fact]
		public void StartRunsTheActiveExperimentInTheBackground()
		{
			// Start fails before Download because State is still Invalid.
			Assert.Throws<SimulatorKernelStartFailedException>(() => control.Start());
			Download();
			events.Clear();
			Assert.Equal("Start of 'Exp'", control.Start().RootMessage);
			WaitForCompletions(2);
			// S1 takes three steps (33, 66, 100 %). The kernel then restarts at 0, so S2 takes two
			// (50, 100 %). Each simulation completes once.
			Assert.Equal(new[] { "Started", "Cyclic", "Progress 0.1 33", "Cyclic", "Progress 0.2 66", "Cyclic", "Progress 0.3 100", "NoError Simulation 'S1' completed at 0.3 s.", "Cyclic", "Progress 0.1 50", "Cyclic", "Progress 0.2 100", "NoError Simulation 'S2' completed at 0.2 s." }, events);
			Assert.Equal(SimulationState.Ready, control.State);
			project.ActiveExperiment = null;
			Assert.Throws<NoActiveExperimentException>(() => control.Start());
		}

		[Fact]
		public void StepTakesOneIntervalAndPauses()
		{
			Download();
			Simulation simulation = project.ActiveExperiment.SimulationGroups[0].Simulations[1];
			// A fresh step queues only S2. At 0.1 of 0.2 the run pauses.
			control.Step(simulation);
			Assert.Equal(SimulationState.Paused, control.State);
			Assert.Equal(0.1, control.SimulationTime);
			// Resuming reaches 0.2, the stop time, and with nothing queued the run ends.
			control.Step(simulation);
			Assert.Equal(SimulationState.Ready, control.State);
			Assert.Equal("NoError Simulation 'S2' completed at 0.2 s.", events.Last());
		}

		[Fact]
		public void PauseStopsTheRunAndStartResumesIt()
		{
			Assert.Throws<SimulatorStateInconsistentException>(() => control.Pause());
			Download();
			// Real-time steps 100 ms apart keep the run Running while the following calls are
			// made.
			control.RealTimeSimulation = true;
			control.Start();
			Assert.Throws<SimulatorStateInconsistentException>(() => control.Start());
			Assert.Throws<SimulatorStateInconsistentException>(() => control.Step());
			Assert.Throws<SimulatorStateInconsistentException>(() => control.Download(system));
			control.Pause();
			Assert.Equal(SimulationState.Paused, control.State);
			Assert.Contains("Paused", events);
			Assert.DoesNotContain(events, text => text.StartsWith("NoError"));
			// Start resumes the paused run, and both completions arrive after the pause.
			control.Start();
			WaitForCompletions(2);
			Assert.Contains("Resumed", events);
			Assert.Equal(SimulationState.Ready, control.State);
		}

		[Fact]
		public void StopEndsTheRun()
		{
			Download();
			control.Step();
			// After one step at 0.1, Stop ends the run with SimulationStopped.
			control.Stop();
			Assert.Equal(SimulationState.Ready, control.State);
			Assert.Equal(SimulationErrorState.SimulationStopped, control.ErrorState);
			Assert.Equal("SimulationStopped Simulation 'S1' stopped at 0.1 s.", events.Last());
			// A fresh step resets ErrorState and restarts kernel time from 0 to 0.1.
			control.Step();
			Assert.Equal(SimulationErrorState.NoError, control.ErrorState);
			Assert.Equal(0.1, control.SimulationTime);
		}

		[Fact]
		public void AnExceptionDuringTheRunEndsIt()
		{
			Download();
			// The handler throws on the first step in the background thread, so Fail ends the run
			// with one completion.
			control.CyclicNotification += () => throw new InvalidOperationException("model failed");
			control.Start();
			WaitForCompletions(1);
			Assert.Equal(SimulationErrorState.ExceptionDuringSimulation, control.ErrorState);
			Assert.Equal("ExceptionDuringSimulation model failed", events.Last());
			Assert.Contains("model failed", control.SimulatorRootMessage.Messages);
			Assert.Equal(SimulationState.Ready, control.State);
		}

		[Fact]
		public void ResultsAreWrittenAndTheOldestDeleted()
		{
			string results = Path.Combine(folder, "Sys", "Results");
			Download();
			// With logging off, no Results folder is created.
			control.GenerateSimulationLog = false;
			control.Start();
			WaitForCompletions(2);
			Assert.False(Directory.Exists(results));
			control.GenerateSimulationLog = true;
			for (int run = 0; run < 3; run++)
			{
				control.Start();
				WaitForCompletions(2);
			}
			Assert.Equal(3, Directory.GetFiles(results).Length);
			// Each file holds the step times of both simulations in order.
			Assert.Equal(new[] { "0.1", "0.2", "0.3", "0.1", "0.2" }, File.ReadAllLines(Directory.GetFiles(results)[0]));
			control.KeepAllOldResults = false;
			control.NumberOfOldSimulationResults = 2;
			// The fourth run writes a fourth file, and only the newest two remain.
			control.Start();
			WaitForCompletions(2);
			Assert.Equal(2, Directory.GetFiles(results).Length);
		}

		[Fact]
		public void VfbSystemIsAddedAndRuns()
		{
			IMessageHelper message = control.CreateVfbSimulationSystem(new CompositionType { Name = "Comp" });
			Assert.Equal("VFB simulation system 'Comp' created", message.RootMessage);
			SimulationSystem vfb = project.SimulationSystems.Last();
			Assert.Equal("Comp", vfb.Vpus.Single().EcuConfigurations.Single());
			control.Build(vfb);
			control.Download(vfb);
			// A 0.1 s stop time is reached in a single step, so this Step completes the run.
			control.Step(new Simulation { Name = "V", StopTime = 0.1 });
			Assert.Equal("NoError Simulation 'V' completed at 0.1 s.", events.Last());
		}

		[Fact]
		public void SuppressedInfoMessagesAreNotAdded()
		{
			// Build and Download still run, but add no sub-messages.
			control.SuppressInfoMessages = true;
			Assert.Empty(control.Build(system).Messages);
			Assert.Empty(control.Download(system).Messages);
		}
	}
}
