/*
 * Command-line demo that picks one of three provider runs by its first argument and prints what
 * the provider returns. The two meta-info runs write the static forms folder setting first and
 * only then construct the provider. Exit code 0 means a run finished, 2 means no command matched
 * or there were too few arguments, and 1 means a TemplateException was caught. Any other
 * exception, such as a file read error, is not caught and ends the program.
 */
using System;
using System.IO;
using System.Linq;
using TISystems.TTC.DocEngine;
using Jalmevo.TTC.DocEngine;

namespace Example
{
    /// <summary>
    /// Does the document engine's part: sets the forms folder setting, creates a provider and calls it.
    /// </summary>
    public static class Program
    {
        private const string Usage = @"Usage:
  Example.exe MetaInfoProvider <forms folder setting> <template handle>
  Example.exe ZipFilesMetaInfoStreamProvider <forms folder setting> [<template handle>]
  Example.exe InMemoryAttachmentProvider <file>...";

        public static int Main(string[] args)
        {
            // Only TemplateException is caught. For example, a missing or bad template in either
            // meta-info run prints its message and returns 1.
            try
            {
                // Needs both the folder setting and a template handle, so three arguments at
                // least. With fewer it falls through to the usage text.
                if (args.Length >= 3 && args[0] == "MetaInfoProvider")
                {
                    DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder = args[1];
                    var provider = new MetaInfoProvider();

                    // Each type handle listed for the template is then fetched as text with the
                    // same handle.
                    foreach (var metaInfoTypeHandle in provider.GetTemplateMetaInfoTypeHandles(args[2]))
                    {
                        Console.WriteLine("== {0}", metaInfoTypeHandle);
                        Console.WriteLine(provider.GetDocumentMetaInfo(args[2], metaInfoTypeHandle));
                    }
                    return 0;
                }

                // Two arguments are enough here. The template handle is optional and only adds the
                // per-item listing.
                if (args.Length >= 2 && args[0] == "ZipFilesMetaInfoStreamProvider")
                {
                    DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder = args[1];
                    var provider = new ZipFilesMetaInfoStreamProvider();

                    Console.WriteLine("Templates: {0}", string.Join(", ", provider.GetAllTemplateHandles()));
                    if (args.Length >= 3)
                    {
                        PrintItems(provider, args[2]);
                    }
                    return 0;
                }

                // Skip(1) passes every remaining argument as a file path, and the length check
                // guarantees at least one.
                if (args.Length >= 2 && args[0] == "InMemoryAttachmentProvider")
                {
                    PrintAttachments(new InMemoryAttachmentProvider(), args.Skip(1).ToArray());
                    return 0;
                }

                // Reached when no command matched or a command had too few arguments.
                Console.Error.WriteLine(Usage);
                return 2;
            }
            catch (TemplateException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// For each catalog item, prints its text when the provider gives one, and then always
        /// prints its stream length.
        /// </summary>
        private static void PrintItems(ZipFilesMetaInfoStreamProvider provider, string templateHandle)
        {
            foreach (var metaInfoTypeHandle in provider.GetTemplateMetaInfoTypeHandles(templateHandle))
            {
                Console.WriteLine("== {0}", metaInfoTypeHandle);
                try
                {
                    Console.WriteLine(provider.GetDocumentMetaInfo(templateHandle, metaInfoTypeHandle));
                }
                catch (NotSupportedException)
                {
                    // Stream-only item (.dll): its byte count below is all there is to show.
                }

                // The stream is fetched for every item, including items whose text was already
                // printed. The using block disposes it after the length is read.
                using (var stream = provider.GetDocumentMetaInfoStream(templateHandle, metaInfoTypeHandle))
                {
                    Console.WriteLine("({0} bytes)", stream.Length);
                }
            }
        }

        private static void PrintAttachments(IAttachmentProvider provider, string[] files)
        {
            // Stays null only until the first save. The caller always passes at least one file, so
            // a file is always deleted below.
            string firstId = null;

            foreach (var file in files)
            {
                // A null identifier asks the provider to create a new attachment rather than
                // overwrite one, as the tests expect.
                var info = provider.SaveAttachment(Path.GetFileName(file), File.ReadAllBytes(file), null);
                // Keeps the identifier of the first saved file and ignores the later ones.
                firstId = firstId ?? info.AttachmentIdentifier;

                Console.WriteLine("{0} {1} Size={2} Volume={3} body={4} bytes", info.AttachmentIdentifier, info.FileName,
                    info.Size, info.Volume, provider.GetAttachmentBody(info.AttachmentIdentifier).Length);
            }

            // Only the first attachment is deleted. A null info afterwards is reported as gone.
            provider.DeleteAttachment(firstId);
            Console.WriteLine("Deleted {0}: {1}", firstId, provider.GetAttachmentInfo(firstId) == null ? "gone" : "still there");
        }
    }
}
