/*
 * Loads every page in the core assembly on the headless platform within this test's own process.
 * Each concrete page type with a public parameterless constructor is built, and when it auto-wires
 * its view model, the test checks that the binding context is of the type its name points to.
 * Failures are collected and reported together rather than stopping at the first one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FormsHeadless;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Issue 6: every page of the core loads with no missing resource, in this process on the headless
    /// platform (the Phone-based tests run the app in another process, so the statics here are this test's).</summary>
    public class PagesTests
    {
        [Fact]
        public void EveryPageLoadsWithItsViewModel()
        {
            // Points settings at a new temporary folder so the app's settings are kept apart from
            // anything else on the machine.
            Environment.SetEnvironmentVariable("JALVORIA_SETTINGS_DIR", Directory.CreateTempSubdirectory("jalvoria-pages").FullName);
            HeadlessPlatform.Init(typeof(Jalvoria.Core.App).Assembly, typeof(Jalvoria.Droid.MainActivity).Assembly);
            HeadlessPlatform.LoadApplication(HeadlessPlatform.Run(() => new Jalvoria.Core.App()));

            var pages = typeof(Jalvoria.Core.App).Assembly.GetTypes()
                .Where(t => typeof(Page).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                    && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            var failures = new List<string>();
            foreach (var type in pages)
            {
                var failure = HeadlessPlatform.Run(() =>
                {
                    try
                    {
                        // As NavigationService.CreatePage does; AutoWire sets the view model.
                        var page = (Page)Activator.CreateInstance(type);
                        // The view model name is derived from the page name, for example
                        // Jalvoria.Core.Views.FooView gives Jalvoria.Core.ViewModels.FooViewModel;
                        // when no such type exists GetType returns null and the page is not
                        // checked.
                        var viewModel = Type.GetType(type.FullName.Replace(".Views.", ".ViewModels.") + "Model, " + type.Assembly.FullName);
                        if (ViewModelLocator.GetAutoWireViewModel(page) && viewModel != null && !viewModel.IsInstanceOfType(page.BindingContext))
                        {
                            return $"{type.Name}: no {viewModel.Name}";
                        }
                        return null;
                    }
                    catch (TargetInvocationException e)
                    {
                        // Exceptions thrown inside the constructor reach this point wrapped, so
                        // the inner exception is the one reported; other exception types are not
                        // caught here.
                        return $"{type.Name}: {e.InnerException.GetType().Name}: {e.InnerException.Message}";
                    }
                });
                if (failure != null)
                {
                    failures.Add(failure);
                }
            }

            // Makes sure the type scan actually found the pages, so an empty scan cannot pass with
            // no failures.
            Assert.True(pages.Count > 100, $"only {pages.Count} pages found");
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
    }
}
