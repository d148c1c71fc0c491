/*
 * Keeps an in-memory copy of the AppConfig.config XML file from the application base directory and
 * turns four named listener entries on or off in it. The constructor loads the file once, and each
 * Boolean property then looks up an "add" element under listeners/listener by its exact name
 * attribute. A getter reads that element's enabled attribute, and a setter rewrites the attribute
 * and saves the whole document back to the same path right away. Dispose drops the document, so
 * the properties depend on being used before Dispose, while ToString falls back to the default
 * text once it is gone.
 */
namespace Elvobex.Common
{
    using System;
    using System.Linq;
    using System.Xml.Linq;


    /// <summary>
    /// Represents the entlib configuration manager just assembly.
    /// </summary>
    [Serializable]
    public class NFEntLibConfigManager
       : IDisposable
    {
        #region -members-


        #region -bool disposed-
        /// <summary>
        /// Determines whether the instance is disposed.
        /// </summary>
        bool disposed ;
        #endregion
        #region -string assemblyconfigpath-
        /// <summary>
        /// Stores the configuration path
        /// of assembly.
        /// </summary>
        readonly String assemblyconfigpath;
        #endregion
        #region -XDocument entlibconfig-
        /// <summary>
        /// Stores the xml document for manupulation
        /// of the xml file.
        /// </summary>
        XDocument entlibconfig;
        #endregion

        #region -public NFEntLibConfigManager()-
        /// <summary>
        /// Default constructor who loads the
        /// configuration file of the application.
        /// </summary>
        public NFEntLibConfigManager()
            : base()
        {
            assemblyconfigpath = String.Empty ;

            // The file name is appended with no separator, so it lands inside the base directory
            // only because ApplicationBase normally ends with one; for example, "/srv/app/" gives
            // "/srv/app/AppConfig.config".
            assemblyconfigpath =
                System
                    .AppDomain
                    .CurrentDomain
                    .SetupInformation
                    .ApplicationBase + "AppConfig.config" ;

            // XDocument.Load reads and parses the whole file here, so a missing or malformed file
            // makes construction throw, and no instance exists without a loaded document.
            entlibconfig =
                XDocument.Load(
                    assemblyconfigpath ) ;

        }
        #endregion

        #region -public void Dispose()-
        /// <summary>
        /// Public disposal entry point; it releases the document and then tells the garbage
        /// collector that this instance needs no finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose( true ) ;

            GC.SuppressFinalize( this ) ;
        }
        #endregion

        #region -void Dispose(bool)-
        /// <summary>
        /// Releases the configuration document
        /// and marks the instance as disposed.
        /// </summary>
        /// <param name="disposing"></param>
        void Dispose( bool disposing )
        {
            // The guard makes repeated Dispose calls harmless, because only the first call clears
            // the document.
            if( !this.disposed )
            {
                // Only the reference is dropped and nothing is written here; since every setter
                // saves at once, no pending change is lost.
                this.entlibconfig = null ;
            }

            // Set after the guard so that any later call finds the instance already disposed.
            this.disposed = true ;
        }
        #endregion


        #region -bool ManagerExceptionEventLog-
        /// <summary>
        /// Configuration value for listener exception manager
        /// event log implementation.
        /// </summary>
        public Boolean ManagerExceptionEventLog
        {
            get
            {
                // The chain matches "add" elements at any depth under "listener" elements, which
                // are themselves under "listeners", using unqualified names. The name test is an
                // exact, case-sensitive match, so "EngineExceptionManager" never satisfies it.
                // FirstOrDefault keeps only the first match in document order, so duplicate
                // entries after it are ignored.
                XElement xeEventlog =
                    this.entlibconfig
                    .Descendants(
                        (XName)"listeners" )
                    .Descendants(
                        (XName)"listener" )
                    .Descendants(
                        (XName)"add" )
                    .Where(
                      listener => listener
                        .Attribute(
                          (XName)"name" ).Value
                          .Equals( "ExceptionManager" ) )
                    .FirstOrDefault() ;

                // A missing entry is not an error here; it simply falls through to the default
                // result.
                if( xeEventlog != null )
                {
                    // Only the exact text "false" counts as off. "False", "0" or an empty value
                    // all read as true.
                    return
                        xeEventlog
                            .Attribute(
                                (XName)("enabled") ).Value != "false" ;
                }

                // default(Boolean) is false, so a file without this listener reports it as
                // disabled.
                return
                    default( Boolean ) ;
            }

            set
            {
                // This repeats the getter's lookup on every set, so a change made to the document
                // by another property is seen here.
                XElement xElement =
                        this.entlibconfig
                               .Descendants(
                                     (XName)"listeners" )
                               .Descendants(
                                     (XName)"listener" )
                               .Descendants(
                                     (XName)"add" )
                               .Where(
                                       listener => listener
                                           .Attribute(
                                            (XName)"name" ).Value
                                           .Equals( "ExceptionManager" ) )
                                 .FirstOrDefault() ;

                // When the listener is absent, the value is silently dropped and the file is not
                // saved, so the getter keeps returning false.
                if( xElement != null )
                {
                    // Lower-case "true" and "false" are written, which the getter reads back as
                    // true and false.
                    if( value )
                    {
                        xElement
                          .Attribute(
                              (XName)"enabled" ).SetValue( "true" ) ;
                    }
                    else
                    {
                        xElement
                           .Attribute(
                               (XName)"enabled" ).SetValue( "false" ) ;
                    }

                    // This saves the entire in-memory document over the file on every set, even
                    // when the value did not change, and it also persists changes made by other
                    // properties.
                    entlibconfig
                      .Save( this.assemblyconfigpath ) ;
                }


            }
        }
        #endregion

        #region -bool EngineExceptionEventLog-

        /// <summary>
        /// Entlib properties for exception and engine
        /// event logger.
        /// </summary>
        public Boolean EngineExceptionEventLog
        {
            get
            {
                // This uses the same lookup as ManagerExceptionEventLog but matches the
                // "EngineExceptionManager" listener; the exact comparison keeps the two entries
                // apart.
                XElement xeEventlogengine =
                    this
                        .entlibconfig
                        .Descendants(
                            (XName)"listeners" )
                        .Descendants(
                            (XName)"listener" )
                        .Descendants(
                            (XName)"add" )
                        .Where(
                            listener => listener
                                .Attribute(
                                    (XName)"name" )
                                        .Value.Equals(
                                            "EngineExceptionManager" ) )
                            .FirstOrDefault() ;

                if( xeEventlogengine != null )
                {
                    // Negating an equality test gives the same rule as the other getters, where
                    // anything but the exact text "false" means enabled.
                    return
                        !( xeEventlogengine
                            .Attribute(
                                (XName)"enabled" ).Value == "false" ) ;
                }


                // With no matching element the listener reports as disabled.
                return
                    false ;
            }

            set
            {
                // The lookup is repeated on each set rather than cached, so the element always
                // comes from the current document.
                XElement xEngine =
                    this
                        .entlibconfig
                        .Descendants(
                            (XName)"listeners" )
                        .Descendants(
                            (XName)"listener" )
                        .Descendants(
                            (XName)"add" )
                        .Where(
                            listener => listener
                                .Attribute(
                                    (XName)"name" )
                                        .Value.Equals(
                                            "EngineExceptionManager" ) )
                            .FirstOrDefault() ;

                // Nothing is written or saved when the "EngineExceptionManager" entry is missing
                // from the file.
                if( xEngine != null )
                {
                    if( value )
                    {
                        xEngine
                          .Attribute(
                              (XName)"enabled" ).SetValue( "true" ) ;
                    }
                    else
                    {
                        xEngine
                          .Attribute(
                              (XName)"enabled" ).SetValue( "false" ) ;
                    }

                    // This rewrites the whole file at the path found by the constructor.
                    entlibconfig
                      .Save( this.assemblyconfigpath ) ;
                }
            }
        }
        #endregion

        #region -bool ManagerExceptionXmlTrace-
        /// <summary>
        /// Turns on and off the manager exception
        /// xml tracing mechanism.
        /// </summary>
        public Boolean ManagerExceptionXmlTrace
        {
            get
            {
                // This uses the same listeners/listener/add search but selects the
                // "ExceptionXmlTracer" entry, with an exact, case-sensitive name match.
                XElement xeXmltrace =
                    this
                        .entlibconfig
                        .Descendants(
                            (XName)"listeners" )
                        .Descendants(
                            (XName)"listener" )
                        .Descendants(
                            (XName)"add" )
                        .Where(
                            listener => listener
                                .Attribute(
                                    (XName)"name" )
                                        .Value.Equals(
                                            "ExceptionXmlTracer" ) )
                            .FirstOrDefault() ;

                if( xeXmltrace != null )
                {
                    // The trace counts as on unless its enabled attribute reads exactly "false".
                    return
                        ( xeXmltrace
                            .Attribute(
                                (XName)"enabled" ).Value != "false" ) ;
                }

                // An absent tracer entry reads as off.
                return false ;
            }

            set
            {
                XElement xElementxml =
                    this
                        .entlibconfig
                        .Descendants(
                            (XName)"listeners" )
                        .Descendants(
                            (XName)"listener" )
                        .Descendants(
                            (XName)"add" )
                        .Where(
                            listener => listener
                                .Attribute(
                                    (XName)"name" )
                                        .Value.Equals(
                                            "ExceptionXmlTracer" ) )
                            .FirstOrDefault() ;

                if( xElementxml != null )
                {
                    // The save is done inside each branch here instead of after the if, and the
                    // effect is the same, because either branch persists immediately.
                    if( value )
                    {
                        xElementxml
                          .Attribute(
                              (XName)"enabled" ).SetValue( "true" ) ;

                        // This writes the document to disk just after enabling the tracer.
                        entlibconfig
                          .Save( this.assemblyconfigpath ) ;
                    }
                    else
                    {
                        xElementxml
                          .Attribute(
                              (XName)"enabled" ).SetValue( "false" ) ;

                        // This writes the document to disk just after disabling the tracer.
                        entlibconfig
                          .Save( this.assemblyconfigpath ) ;
                    }
                }

            }
        }
        #endregion

        #region -bool EngineExceptionXmlTrace-
        /// <summary>
        /// Turnings on and toggles application
        /// xml trace on and off.
        /// </summary>
        public Boolean EngineExceptionXmlTrace
        {
            get
            {
                // This uses the same lookup with the name "EngineExceptionXmlTracer"; the first
                // match in document order wins.
                XElement xmlelementexml =
                        this
                        .entlibconfig
                        .Descendants(
                            (XName)"listeners" )
                        .Descendants(
                            (XName)"listener" )
                        .Descendants(
                            (XName)"add" )
                        .Where(
                            listener => listener
                                .Attribute(
                                    (XName)"name" )
                                        .Value.Equals(
                                            "EngineExceptionXmlTracer" ) )
                            .FirstOrDefault() ;

                if( xmlelementexml != null )
                {
                    // As in the other getters, only the literal "false" disables the entry. For
                    // example, an enabled value of "true" or "yes" both give true.
                    return
                        ( xmlelementexml
                            .Attribute(
                                (XName)"enabled" )
                                .Value != "false" ) ;
                }

                // A missing "EngineExceptionXmlTracer" entry is reported as false.
                return
                    false ;
            }

            set
            {
                XElement xmlelementxml =
                this
                .entlibconfig
                .Descendants(
                    (XName)"listeners" )
                .Descendants(
                    (XName)"listener" )
                .Descendants(
                    (XName)"add" )
                .Where(
                    listener => listener
                        .Attribute(
                            (XName)"name" )
                                .Value.Equals(
                                    "EngineExceptionXmlTracer" ) )
                    .FirstOrDefault() ;

                // With no matching element, the setter leaves both the document and the file
                // untouched.
                if( xmlelementxml != null )
                {
                    if( value )
                    {
                        xmlelementxml
                           .Attribute(
                                      (XName)"enabled" )
                                      .SetValue(
                                          "true" ) ;

                        // This saves the full document right after switching the tracer on.
                        entlibconfig
                          .Save( this.assemblyconfigpath ) ;
                    }
                    else
                    {
                        xmlelementxml
                          .Attribute(
                              (XName)"enabled" )
                              .SetValue(
                                  "false" ) ;

                        // This saves the full document right after switching the tracer off.
                        entlibconfig
                          .Save( this.assemblyconfigpath ) ;
                    }
                }
            }
        }
        #endregion

        #region -ToString override-
        /// <summary>
        /// Overrides to string applied to
        /// to finalization of this configuration
        /// manipulation.
        /// </summary>
        /// <returns>
        /// The xml representation of the
        /// output
        /// </returns>
        public override String ToString()
        {
            // While the document is loaded, this returns its XML text. After Dispose has cleared
            // it, the call falls back to object's default text, the type name, instead of failing.
            return
           this.entlibconfig != null
               ? this.entlibconfig.ToString()
               : base.ToString() ;
        }
        #endregion


        #endregion
    }
}
