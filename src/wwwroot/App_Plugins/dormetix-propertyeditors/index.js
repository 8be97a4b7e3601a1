const path = '/App_Plugins/dormetix-propertyeditors/';

const optionItems = {
    properties: [
        { alias: 'items', label: 'Items', description: 'The options: a label shown to editors and the value stored', propertyEditorUiAlias: 'DormeTix.PropertyEditorUi.KeyValuePair' },
    ],
};

export const onInit = (host, extensionRegistry) => {
    extensionRegistry.registerMany([
        {
            type: 'propertyEditorUi',
            alias: 'DormeTix.PropertyEditorUi.KeyValuePair',
            name: 'DormeTix Key/value pairs Property Editor UI',
            js: path + 'key-value-pair.js',
            elementName: 'dormetix-key-value-pair',
            meta: { label: 'DormeTix Key/value pairs', icon: 'icon-list', group: 'lists', propertyEditorSchemaAlias: 'DormeTix.KeyValuePair' },
        },
        {
            type: 'propertyEditorUi',
            alias: 'DormeTix.PropertyEditorUi.Dropdown',
            name: 'DormeTix Dropdown Property Editor UI',
            js: path + 'option-list.js',
            elementName: 'dormetix-dropdown',
            meta: { label: 'DormeTix Dropdown', icon: 'icon-list', group: 'lists', propertyEditorSchemaAlias: 'DormeTix.Dropdown', settings: optionItems },
        },
        {
            type: 'propertyEditorUi',
            alias: 'DormeTix.PropertyEditorUi.RadioList',
            name: 'DormeTix Radio list Property Editor UI',
            js: path + 'option-list.js',
            elementName: 'dormetix-radio-list',
            meta: { label: 'DormeTix Radio list', icon: 'icon-target', group: 'lists', propertyEditorSchemaAlias: 'DormeTix.RadioList', settings: optionItems },
        },
        {
            type: 'propertyEditorUi',
            alias: 'DormeTix.PropertyEditorUi.SvgIconPicker',
            name: 'DormeTix SVG icon picker Property Editor UI',
            js: path + 'svg-icon-picker.js',
            elementName: 'dormetix-svg-icon-picker',
            meta: {
                label: 'DormeTix SVG icon picker',
                icon: 'icon-picture',
                group: 'pickers',
                propertyEditorSchemaAlias: 'DormeTix.SvgIconPicker',
                settings: {
                    properties: [
                        {
                            alias: 'mediaFolder',
                            label: 'Media folder',
                            description: 'The folder whose SVG files can be picked',
                            propertyEditorUiAlias: 'Umb.PropertyEditorUi.MediaPicker',
                            config: [{ alias: 'multiple', value: false }, { alias: 'validationLimit', value: { min: 0, max: 1 } }],
                        },
                        {
                            alias: 'returnFormat',
                            label: 'Return format',
                            description: 'What templates get for the picked icon',
                            propertyEditorUiAlias: 'DormeTix.PropertyEditorUi.RadioList',
                            config: [{
                                alias: 'items',
                                value: [
                                    { id: 'svgContent', label: 'SVG content', value: 'svgContent' },
                                    { id: 'svgSprite', label: 'SVG sprite URL', value: 'svgSprite' },
                                    { id: 'url', label: 'Media URL', value: 'url' },
                                ],
                            }],
                        },
                    ],
                    defaultData: [{ alias: 'returnFormat', value: 'svgContent' }],
                },
            },
        },
    ]);
};
