using torneTec.SystemDesk.Components.SimulatorControl;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.Simulations;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.Veos.Common.Components;
using System.Collections.Generic;

namespace torneTec.SystemDesk.Components
{
	/// <summary>
	/// This is the interface for simulator control component. It can be used to start/stop experiments with VEOS, build experiments or trigger VPU experiments.
	/// </summary>
	public interface ISimulatorControl
	{
		/// <summary>
		/// Returns the interface of the experimentation support.
		/// </summary>
		/// <value>Returns the interface of the experimentation support.</value>
		IExperimentationSupport ExperimentationSupport
		{
			// Read-only on the interface; implementations decide whether the instance can change
			// over the component's lifetime.
			get;
		}

		/// <summary>
		/// Returns information about the simulator system (e.g. Currently there is a simulation running).
		/// </summary>
		/// <value>Returns information about the simulator system.</value>
		SimulationState SimulatorKernelState
		{
			// Reports the state of the simulator kernel, which can differ from State, the state of
			// the current simulation system.
			get;
		}

		/// <summary>
		/// Returns information about the current build state.
		/// </summary>
		/// <value>Returns information about the build state.</value>
		SystemBuildStateBuildStateEnum SystemBuildState
		{
			get;
		}

		/// <summary>
		/// Returns information about the state the current SimulationSystem is in (e.g. There is a simulation running).
		/// </summary>
		/// <value>Returns the SimulationState-Enumeration.</value>
		SimulationState State
		{
			// Reports the state of the current simulation system; compare with
			// SimulatorKernelState for the kernel itself.
			get;
		}

		/// <summary>
		/// Returns the error state of currently loaded simulation system.
		/// </summary>
		/// <value>Returns the SimulationErrorState-Enumeration.</value>
		SimulationErrorState ErrorState
		{
			// Reflects the most recent simulation; NoError also covers a simulation that is still
			// running without errors.
			get;
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the log should be enabled or not. The default is true if log is turned off you will not be able
		/// to create plots or animate your experiment.
		/// </summary>
		/// <value>True if simulation log generation is enabled.</value>
		bool GenerateSimulationLog
		{
			// Turning this off removes the data that plotting and animating the experiment depend
			// on.
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets the buffer size of the data logger in MB. The default is 512MB memory.
		/// </summary>
		/// <value>The size of the simulator message buffer.</value>
		uint DataLoggerBufferSize
		{
			// The value is in megabytes, not bytes; 512 stands for 512 MB.
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets the number of existing simulation results. If it is 10 on start, you will only have 9 old result sets when your new simulation ends
		/// because the oldest is deleted.Default is 10. The maximum is 2147 due to a file system limitation.
		/// </summary>
		/// <value>The number of old results.</value>
		uint NumberOfOldSimulationResults
		{
			// The new result counts against this limit: with 10, only 9 old result sets are left
			// after a run because the oldest is deleted. Values above 2147 are not supported by
			// the file system.
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets a value indicating whether you Keep all old results or only the ones specified in NumberOfOldSimulationResults. Default is true. The maximum is 2147 but
		/// you need to delete the old files manually. Just volunteer option!
		/// </summary>
		/// <value>True if old results should be kept.</value>
		bool KeepAllOldResults
		{
			// When true, NumberOfOldSimulationResults no longer deletes anything, and old result
			// files have to be removed by hand.
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets a value indicating whether you want to start a real time simulation. Default is false.
		/// </summary>
		/// <value>True if real time simulation is enabled.</value>
		bool RealTimeSimulation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets the seconds to be plotted in the Real Time Plotter. Default is 5 seconds.
		/// </summary>
		/// <value>The real time plotter window.</value>
		double RealTimePlotterWindow
		{
			// The value is in seconds of simulation time shown in the real time plotter; the
			// default is 5.
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the bus message log should be enabled or not. The default is false.
		/// </summary>
		/// <value>True if bus message log generation is enabled.</value>
		bool GenerateBusMessageLog
		{
			get;
			set;
		}

		/// <summary>
		/// Gets/Sets the default compiler for HostPC devices. The default is Microsoft Windows C-Compiler.
		/// </summary>
		/// <value>The default compiler for the HostPC.</value>
		string DefaultHostPcCompiler
		{
			// The value is a compiler name; the names offered for a board come from
			// TsmCompilerList.
			get;
			set;
		}

		/// <summary>
		/// Gets the simulationTime in realtime.
		/// </summary>
		/// <value>The send time.</value>
		double SimulationTime
		{
			// Measured in seconds of simulation time.
			get;
		}

		/// <summary>
		/// Gets the cyclicEventInterval of this experiment.
		/// </summary>
		/// <value>The cyclic event interval.</value>
		int CyclicEventInterval
		{
			// Read-only; the interval belongs to the experiment and cannot be set through this
			// interface.
			get;
		}

		/// <summary>
		/// Access the build messages for retrieving the root message.
		/// </summary>
		/// <value>The build messages.</value>
		IMessageHelper BuildRootMessage
		{
			get;
		}

		/// <summary>
		/// Access the simulator messages for retrieving the root message or just all the messages, e.g. from the bus message logger.
		/// </summary>
		/// <value>The build messages.</value>
		IMessageHelper SimulatorRootMessage
		{
			// Besides the root message, this also carries every simulator message, including those
			// from the bus message logger.
			get;
		}

		/// <summary>
		/// Used to specify if info messages should be generated or not.
		/// </summary>
		/// <value>True if info messages should be suppressed.</value>
		bool SuppressInfoMessages
		{
			get;
			// When true, info messages are not generated, so they cannot be retrieved later from
			// the message helpers.
			set;
		}

		/// <summary>
		/// Occurs when simulation has been started.
		/// </summary>
		event SimulationStateEventHandler SimulationStarted;

		/// <summary>
		/// Occurs when simulation has been paused.
		/// </summary>
		event SimulationStateEventHandler SimulationPaused;

		/// <summary>
		/// Occurs when simulation has been resumed from pause.
		/// </summary>
		event SimulationStateEventHandler SimulationResumeFromPause;

		/// <summary>
		/// Occurs when simulation has ended.
		/// </summary>
		event SimulationFinishedEventHandler SimulationCompleted;

		/// <summary>
		/// Occurs when a cyclic notification is called.
		/// </summary>
		event SimulationStateEventHandler CyclicNotification;

		/// <summary>
		/// Occurs when simulation progress has changed.
		/// </summary>
		event SimulationProgressEventHandler SimulationProgressChanged;

		/// <summary>
		/// Occurs when the build has finished.
		/// </summary>
		event BuildFinishedEventHandler BuildCompleted;

		///<summary>
		/// Builds the active simulation system.
		///</summary>
		///<returns>The build message.</returns>
		IMessageHelper Build();

		/// <summary>
		/// Builds the specified simulation system.
		/// </summary>
		/// <param name="system">Specifies the simulation system for the build.</param>
		/// <returns>Builds the specified simulation system.</returns>
		IMessageHelper Build(SimulationSystem system);

		/// <summary>
		/// Builds the specified VPU with all containing simulation systems (ECUs).
		/// </summary>
		/// <param name="vpu">Specifies the VPU for the build.</param>
		/// <returns>Builds the specified VPU with all containing simulation systems (ECUs).</returns>
		IMessageHelper Build(Vpu vpu);

		/// <summary>
		/// Downloads the specified simulation system, e.g. to the MicroAutobox.
		/// </summary>
		/// <param name="simulationSystem">Specifies the simulation system used for the download.</param>
		/// <returns>The simulation MessageInfo.</returns>
		IMessageHelper Download(SimulationSystem simulationSystem);

		/// <summary>
		/// Refreshes the simulation system by updating the configuration files.
		/// </summary>
		/// <param name="simulationSystem">The specified simulation system.</param>
		/// <returns>The simulation MessageInfo.</returns>
		IMessageHelper RefreshSimulationSystem(SimulationSystem simulationSystem);

		/// <summary>
		/// Starts the active experiment.
		/// </summary>
		/// <returns>The start message.</returns>
		IMessageHelper Start();

		/// <summary>
		/// Starts the specified experiment.
		/// </summary>
		/// <param name="experiment">The specified experiment.</param>
		/// <returns>The start message.</returns>
		IMessageHelper Start(Experiment experiment);

		/// <summary>
		/// Starts the specified Simulation Group.
		/// </summary>
		/// <param name="simulationGroup">The specified Simulation Group.</param>
		/// <returns>Returns the start message.</returns>
		IMessageHelper Start(SimulationGroup simulationGroup);

		/// <summary>
		/// Starts the specified simulation.
		/// </summary>
		/// <param name="simulation">The simulation to start.</param>
		/// <returns>The start message.</returns>
		IMessageHelper Start(Simulation simulation);

		/// <summary>
		/// Takes a simulation step.
		/// </summary>
		/// <returns>Returns the step message.</returns>
		IMessageHelper Step();

		/// <summary>
		/// Takes a simulation step from active experiment.
		/// </summary>
		/// <param name="experiment">Experiment.</param>
		/// <returns>Returns the step message.</returns>
		IMessageHelper Step(Experiment experiment);

		/// <summary>
		/// Takes a simulation step of specific group.
		/// </summary>
		/// <param name="simulationGroup">The specified SimulationGroup.</param>
		/// <returns>Returns the step message.</returns>
		IMessageHelper Step(SimulationGroup simulationGroup);

		/// <summary>
		/// Takes a simulation step from of specific simulation.
		/// </summary>
		/// <param name="simulation">Simulation.</param>
		/// <returns>Returns the step message.</returns>
		IMessageHelper Step(Simulation simulation);

		/// <summary>
		/// Stops the simulation.
		/// </summary>
		/// <returns>Returns the stop message.</returns>
		IMessageHelper Stop();

		/// <summary>
		/// Pauses the simulation.
		/// </summary>
		/// <returns>Returns the pause message.</returns>
		IMessageHelper Pause();

		/// <summary>
		/// Creates a VFB simulation system for the specified SoftwareSystem at the specified SimulationSystem with a given Scheduling Implementation.
		/// </summary>
		/// <param name="softwareSystem">The software system.</param>
		/// <returns>Returns the MessageInfo.</returns>
		IMessageHelper CreateVfbSimulationSystem(SoftwareSystem softwareSystem);

		/// <summary>
		/// Creates the VFB simulation system, with the specified composition type.
		/// </summary>
		/// <param name="compositionTypeForVfbSystem">The composition type for VFB system.</param>
		/// <returns>Returns the MessageInfo.</returns>
		IMessageHelper CreateVfbSimulationSystem(CompositionType compositionTypeForVfbSystem);

		/// <summary>
		/// Creates the VFB simulation system, with the specified atomic component type.
		/// </summary>
		/// <param name="atomicComponentTypeForVfbSystem">The atomic component type for VFB system.</param>
		/// <returns>Returns the MessageInfo.</returns>
		IMessageHelper CreateVfbSimulationSystem(AtomicSoftwareComponentType atomicComponentTypeForVfbSystem);

		/// <summary>
		/// Creates a VFB simulation system for the specified software system and software composition at the specified simulation system with a given scheduling implementation.
		/// </summary>
		/// <param name="softwareSystem">The software system.</param>
		/// <param name="ecuSoftwareComposition">The software composition.</param>
		/// <returns>Returns the MessageInfo.</returns>
		[System.Obsolete("It is no longer necessary/possible to specify an ECU software composition separately. ECU software compositions are specified directly at an ECU.", true)]
		IMessageHelper CreateVfbSimulationSystem(SoftwareSystem softwareSystem, SoftwareSystem ecuSoftwareComposition);

		/// <summary>
		/// Returns the list of supported TSMs.
		/// </summary>
		/// <returns>Returns the list of supported TSMs.</returns>
		IList<string> TsmBoardList();

		/// <summary>
		/// Returns the list of supported compilers.
		/// </summary>
		/// <returns>Returns the list of supported compilers.</returns>
		IList<string> TsmCompilerList(string board);

		/// <summary>
		/// Returns the path to the code generation output directory
		/// </summary>
		/// <returns>Returns the path where to find all generated files</returns>
		string GetFullyQualifiedOsaFileName(SimulationSystem simulationSystem);
	}

	/// <summary>
	/// Build states types returned by the simulator control.
	/// </summary>
	public enum SystemBuildStateBuildStateEnum
	{
		/// <summary>
		/// No simulation system deployment was done. Must be a very early dll loading phase.
		/// </summary>
		Undefined,

		/// <summary>
		/// A build process is running currently.
		/// </summary>
		Running,

		/// <summary>
		/// The build was stopped.
		/// </summary>
		Stopped,

		/// <summary>
		/// The build succeeded.
		/// </summary>
		Valid,

		/// <summary>
		/// The build succeeded but no simulation is possible on this system.
		/// </summary>
		ValidNoSimulationPossible,

		/// <summary>
		/// The build failed.
		/// </summary>
		Invalid
	}
}
