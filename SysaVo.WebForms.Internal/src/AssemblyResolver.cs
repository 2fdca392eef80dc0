/*
 * Loads assemblies that the runtime can't find itself by searching a list of extra directories.
 * The first call to AddProbingPaths attaches the normal and reflection-only resolve handlers to
 * the current AppDomain, and later calls only append directories. On a resolve request, an
 * authorization check runs first, then each directory is probed in order. The first matching file
 * is read into memory and loaded from its bytes. All access to the directory list is serialized
 * through a single lock.
 */
namespace SysaVo.WebForms.Internal {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Diagnostics;

    public static class AssemblyResolver {
        public static void AddProbingPaths(IEnumerable<string> probingPaths) {
            lock (threadSafety) {
                // A null list means no handlers are attached yet, so the handlers are attached
                // once and repeated calls never register them twice; duplicate directories are
                // kept and probed again.
                if (directoryPaths == null) {
                    AppDomain current = AppDomain.CurrentDomain;
                    current.DomainUnload += AssemblyUnload;
                    current.AssemblyResolve += Resolve;
                    current.ReflectionOnlyAssemblyResolve += ReflectionOnlyResolve;
                    directoryPaths = new List<string>();
                }
                directoryPaths.AddRange(probingPaths);
            }
        }

        private static string ProbeReturnBestFit(string assembly) {
            AssemblyName name = new AssemblyName(assembly);
            // Unauthorized names return null, which makes the runtime's resolve fail instead of
            // loading the file.
            if (!AssemblyAuthorizer.IsAuthorized(name)) {
                TraceManager.TraceEvent(TraceEventType.Error, "Unauthorized Assembly {0}", assembly);
                return null;
            }
            string[] defaultExtension = new string[] {".DLL", ".EXE"};

            string result = null;
            // Relative probing paths are resolved against the directory of the process's main
            // executable, not the current working directory.
            string midpoint = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            lock (threadSafety) {
                foreach (string currentDirectory in directoryPaths) {
                    ProbePath probe = new ProbePath();
                    string searchPath = Path.IsPathRooted(currentDirectory) ? currentDirectory : Path.Combine(midpoint, currentDirectory);
                    probe.basePath = Path.Combine(searchPath, name.Name);
                    string fileName = Array.Find(defaultExtension, probe.Exists);
                    // The first directory that holds a match wins, and .DLL is preferred over
                    // .EXE.
                    if (string.IsNullOrEmpty(fileName)) continue;
                    result = probe.basePath + fileName;
                    break;
                }
            }
            if (result != null) return result;
            TraceManager.TraceEvent(TraceEventType.Error, "Assembly not found in any of probing paths {0}", assembly);
            return null;
        }

        private static byte[] ReadBestFit(string assemblyName) {
            string fileName = ProbeReturnBestFit(assemblyName);
            while (fileName == null) {
                return null;
            }
            TraceManager.TraceEvent(TraceEventType.Information, "Reading assembly {0}", fileName);
            // Loading from a byte array leaves the assembly with no file location, so the file
            // itself isn't held by the load.
            return File.ReadAllBytes(fileName);
        }

        private static Assembly ReflectionOnlyResolve(object sendingAssembly, ResolveEventArgs resolveEventArgs) {
            byte[] assemblyBytes;
            while ((assemblyBytes = ReadBestFit(resolveEventArgs.Name)) != null) {
                return Assembly.ReflectionOnlyLoad(assemblyBytes);
            }
            return null;
        }
        private static Assembly Resolve(object sendingAssembly, ResolveEventArgs resolveEventArgs) {
            byte[] assemblyBytes;
            while ((assemblyBytes = ReadBestFit(resolveEventArgs.Name)) != null) {
                return Assembly.Load(assemblyBytes);
            }
            return null;
        }
        /// <summary>
        /// Removes all three handlers when the domain unloads, undoing the registration made in
        /// AddProbingPaths.
        /// </summary>
        private static void AssemblyUnload(object sendingAssembly, EventArgs eventArgs) {
            AppDomain current = AppDomain.CurrentDomain;
            current.DomainUnload -= AssemblyUnload;
            current.AssemblyResolve -= Resolve;
            current.ReflectionOnlyAssemblyResolve -= ReflectionOnlyResolve;
        }

        /// <summary>
        /// Carries the base path so that Exists can serve as the predicate for Array.Find over the
        /// extensions.
        /// </summary>
        private sealed class ProbePath {
            public string basePath;
            public bool Exists(string ext) {
                return File.Exists(basePath + ext);
            }
        }

        static AssemblyResolver() {
            threadSafety = new object();
        }

        /// <summary>
        /// Stays null until the first AddProbingPaths call, and is read and written only under the
        /// threadSafety lock.
        /// </summary>
        private static List<string> directoryPaths;
        private static object threadSafety;
    }

}
